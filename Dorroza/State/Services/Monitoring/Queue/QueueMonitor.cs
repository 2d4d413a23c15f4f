/*
 * Runs the queue monitoring for one station on a background worker. The constructor hands
 * ProcessAsync, InitializeAsync and TerminateAsync to the backgrounder factory, and Start and Stop
 * only start and stop that worker. Initialization starts the primary device tracker before
 * subclasses subscribe to change events, and termination unsubscribes before stopping the tracker,
 * so subscriptions are only active while the tracker runs. Each processing pass delegates to the
 * processor and returns its integer result.
 */
using Microsoft.Extensions.Logging;
using Dorroza.Logging;
using Dorroza.Settings.Site;
using Dorroza.Threading;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.State.Services.Monitoring.Queue;
using Station = Dorroza.Settings.Site.Station;

internal abstract class QueueMonitor : IQueueMonitor
{
    // =========================================================================
    // FIELDS
    // =========================================================================

    private readonly IBackgrounder _backgrounder;
    private readonly ILogger _logger;
    private readonly IPrimaryStationDeviceTracker _primaryStationDeviceTracker;
    private readonly IQueueMonitorProcessor _processor;
    private readonly Station _station;

    // =========================================================================
    // PROPERTIES
    // =========================================================================

    protected IBackgrounder Backgrounder => _backgrounder;

    // =========================================================================
    // PROPERTIES
    // =========================================================================

    /// <inheritdoc />
    public Station Station => _station;

    // =========================================================================
    // METHODS
    // =========================================================================

    protected QueueMonitor(
        IQueueMonitorProcessor processor,
        IPrimaryStationDeviceTracker primaryStationDeviceTracker,
        Station station,
        IBackgrounderFactory backgroundFactory,
        ILogger logger)
    {
        // Data validation

        // Action
        _backgrounder = backgroundFactory.Create(ProcessAsync, InitializeAsync, TerminateAsync, logger);
        _logger = logger;
        // The same tracker is also held by the processor the factory built, so starting and
        // stopping it here affects the processor too.
        _primaryStationDeviceTracker = primaryStationDeviceTracker;
        _processor = processor;
        _station = station;
    }

    /// <inheritdoc />
    public void Start()
    {
        _backgrounder.Start();
    }

    /// <inheritdoc />
    public void Stop()
    {
        _backgrounder.Stop();
    }

    internal Task InitializeAsync(CancellationToken cancellationToken)
    {
        // Start the primary device tracker.
        _primaryStationDeviceTracker.Start();

        // Subscribe to change events.
        SubscribeChanges();

        // Both steps are synchronous, so a completed task is returned and the cancellation token
        // is not consulted.
        return Task.CompletedTask;
    }

    internal async Task<int> ProcessAsync(CancellationToken cancellationToken)
    {
        try
        {
            // The integer comes straight from the processor; for the virtual expo processor it is
            // milliseconds until the next pass, 0 for immediately, or -1 for nothing scheduled.
            return await _processor.ProcessAsync();
        }
        catch (StateException exception)
        {
            // Only StateException is caught here; any other exception leaves ProcessAsync and
            // reaches the backgrounder.
            _logger.LogAndReportError(exception, "Unexpected state error monitoring queue.");

            // After a state error the pass reports 0 instead of the processor's own result.
            return 0;
        }
    }

    internal Task TerminateAsync()
    {
        // Unsubscribe to change events.
        UnsubscribeChanges();

        // The tracker is stopped only after unsubscribing, the reverse of InitializeAsync, so no
        // change handler runs against a stopped tracker.
        _primaryStationDeviceTracker.Stop();

        return Task.CompletedTask;
    }

    protected abstract void SubscribeChanges();

    protected abstract void UnsubscribeChanges();
}
