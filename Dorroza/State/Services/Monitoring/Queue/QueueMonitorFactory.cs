/*
 * Builds the queue monitor for a station, choosing the monitor, processor and tracker from two
 * settings. The station type picks the queue: Expo stations get an expo queue and
 * ExpoQueueMonitor, and every other type gets a make queue and MakeQueueMonitor. IsVirtual picks
 * the processor and tracker: virtual stations get virtual processors and a
 * VirtualPrimaryStationDeviceTracker, physical stations get full processors and a tracker from the
 * tracker factory. The tracker is created first and the same tracker and queue are passed to both
 * the processor and the monitor, so both work on one shared view of the station.
 */
using Microsoft.Extensions.Logging;
using Dorroza.Printing.Documents;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.State.Services.Monitoring.Automation;
using Dorroza.Threading;
using System;
using System.Collections.Generic;

namespace Dorroza.State.Services.Monitoring.Queue;
using Station = Dorroza.Settings.Site.Station;

/// <summary>
/// Concrete implementation of <see cref="IQueueMonitorFactory"/>.
/// </summary>
internal class QueueMonitorFactory : IQueueMonitorFactory
{
    // =========================================================================
    // FIELDS
    // =========================================================================

    private readonly IAutomationStatus _automationStatus;
    private readonly IBackgrounderFactory _backgrounderFactory;
    private readonly IExpoOrderPrinter _expoOrderPrinter;
    private readonly ILogger _logger;
    private readonly IMakeItemPrinter _makeItemPrinter;
    private readonly IMakeItemReleaseEvaluator _makeItemReleaseEvaluator;
    private readonly IPrimaryStationDeviceTrackerFactory _primaryStationDeviceTrackerFactory;
    private readonly ISettingsService _settingsService;
    private readonly IState _state;
    private readonly IStateServiceInternal _stateService;
    private readonly ITimeProvider _timeProvider;

    // =========================================================================
    // METHODS
    // =========================================================================

    public QueueMonitorFactory(
        IState state,
        ISettingsService settingsService,
        IStateServiceInternal stateService,
        IPrimaryStationDeviceTrackerFactory primaryStationDeviceTrackerFactory,
        IMakeItemReleaseEvaluator makeItemReleaseEvaluator,
        IExpoOrderPrinter expoOrderPrinter,
        IMakeItemPrinter makeItemPrinter,
        IAutomationStatus automationStatus,
        ITimeProvider timeProvider,
        IBackgrounderFactory backgrounderFactory,
        ILogger<QueueMonitor> logger)
    {
        // Data validation

        // Action
        _automationStatus = automationStatus;
        _backgrounderFactory = backgrounderFactory;
        _expoOrderPrinter = expoOrderPrinter;
        _logger = logger;
        _makeItemPrinter = makeItemPrinter;
        _makeItemReleaseEvaluator = makeItemReleaseEvaluator;
        _primaryStationDeviceTrackerFactory = primaryStationDeviceTrackerFactory;
        _settingsService = settingsService;
        _state = state;
        _stateService = stateService;
        _timeProvider = timeProvider;
    }

    /// <inheritdoc />
    public IQueueMonitor CreateMonitor(Station station)
    {
        // Data validation

        // Action
        var tracker = CreateTracker(station);

        // Only StationType.Expo takes this branch; any other type, including ones added later,
        // falls through to the make queue path.
        if (station.Type == StationType.Expo)
        {
            var queue = _state.GetExpoQueue(station.Number, true);
            // The processor is built before the monitor because the monitor takes it as a
            // constructor argument along with the same queue and tracker.
            var processor = CreateExpoQueueProcessor(queue, station, tracker);

            // The expo monitor receives no settings service, while the make monitor below does.
            return new ExpoQueueMonitor(queue, processor, tracker, station, _state, _backgrounderFactory, _logger);
        }
        else
        {
            var queue = _state.GetMakeQueue(station.Number, true);
            // The make processor receives the same queue instance that the make monitor is given
            // on the next statement.
            var processor = CreateMakeQueueProcessor(queue, station, tracker);

            return new MakeQueueMonitor(
                queue, processor, _settingsService, tracker, station, _state, _backgrounderFactory, _logger);
        }
    }

    private IExpoQueueMonitorProcessor CreateExpoQueueProcessor(
        IExpoQueue queue, Station station, IPrimaryStationDeviceTracker tracker)
    {
        if (station.IsVirtual)
        {
            // The virtual expo processor takes the queue and station number but no tracker, so a
            // virtual expo station's processing is driven only by its own timing and queued
            // events.
            return new VirtualExpoQueueMonitorProcessor(queue, station.Number, _stateService, _expoOrderPrinter, _timeProvider, _logger);
        }
        else
        {
            // The physical expo processor takes the tracker but not the queue, unlike the virtual
            // one.
            return new ExpoQueueMonitorProcessor(station.Number, _stateService, _expoOrderPrinter, tracker, _timeProvider, _logger);
        }
    }

    private IMakeQueueMonitorProcessor CreateMakeQueueProcessor(
        IMakeQueue queue, Station station, IPrimaryStationDeviceTracker tracker)
    {
        if (station.IsVirtual)
        {
            // The virtual make processor gets neither the station, the release evaluator, the
            // state, nor the automation status, so it cannot apply the release evaluation the
            // physical processor uses.
            return new VirtualMakeQueueMonitorProcessor(queue, _stateService, _makeItemPrinter, _timeProvider, _logger);
        }
        else
        {
            // The physical make processor is the only one given the release evaluator and
            // automation status.
            return new MakeQueueMonitorProcessor(
                queue, station, _makeItemReleaseEvaluator, _stateService, _makeItemPrinter, tracker, _state, _automationStatus, _timeProvider, _logger);
        }
    }

    private IPrimaryStationDeviceTracker CreateTracker(Station station)
    {
        if (station.IsVirtual)
        {
            // Virtual stations get a tracker constructed directly, bypassing the tracker factory
            // and its device and peer services.
            return new VirtualPrimaryStationDeviceTracker();
        }
        else
        {
            // Physical trackers are keyed by the station number only; the rest of the station
            // settings are not passed to the tracker factory.
            return _primaryStationDeviceTrackerFactory.CreateTracker(station.Number);
        }
    }
}
