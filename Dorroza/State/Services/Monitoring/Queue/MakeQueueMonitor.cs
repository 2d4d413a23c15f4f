/*
 * Connects make queue and station-settings events to the make queue processor. It wakes the base
 * monitor's background worker whenever the processor reports new work. Item change handlers are
 * attached to every item in the queue at subscribe time and to each item added later. They are
 * detached on removal or unsubscribe.
 */
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.Threading;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Monitoring.Queue;
using Station = Dorroza.Settings.Site.Station;

internal class MakeQueueMonitor : QueueMonitor
{
    public MakeQueueMonitor(IMakeQueue queue, IMakeQueueMonitorProcessor processor, ISettingsService settingsService, IPrimaryStationDeviceTracker primaryStationDeviceTracker, Station station, IState state, IBackgrounderFactory backgrounderFactory, ILogger logger)
        : base(processor, primaryStationDeviceTracker, station, backgrounderFactory, logger)
    {
        _processor = processor;
        _queue = queue;
        _settingsService = settingsService;
        _state = state;
    }

    protected override void SubscribeChanges()
    {
        _queue.QueueChanged += MakeQueue_QueueChanged;
        _settingsService.StationChanged += SettingsService_StationChanged;
        foreach (var item in _queue.GetItems())
            AttachItem(item);
    }

    /// <summary>
    /// Removing a handler that was never added has no effect, so every current item is detached
    /// without checks.
    /// </summary>
    protected override void UnsubscribeChanges()
    {
        _queue.QueueChanged -= MakeQueue_QueueChanged;
        _settingsService.StationChanged -= SettingsService_StationChanged;
        foreach (var item in _queue.GetItems())
            DetachItem(item);
    }

    private void AttachItem(IMakeItem item)
    {
        item.Changed += MakeItem_Changed;
    }

    private void DetachItem(IMakeItem item)
    {
        item.Changed -= MakeItem_Changed;
    }

    /// <summary>
    /// Only a true result wakes the worker; the processor decides whether the change moves its next
    /// process time or queues a print.
    /// </summary>
    private void MakeItem_Changed(IMakeItem item, MakeItemChangeType type)
    {
        if (_processor.OnItemChanged(type, item))
            Backgrounder.Wake();
    }

    private void MakeQueue_QueueChanged(CollectionChangeType type, IMakeItem item)
    {
        if (type == CollectionChangeType.ItemAdded)
        {
            // Detached first, since SubscribeChanges may already have attached an item added
            // while it ran.
            DetachItem(item);
            AttachItem(item);
            using (_state.LockObject.EnterScope())
            {
            }

            // An added item that does not bring the next release time earlier leaves the worker
            // asleep.
            if (_processor.OnItemAdded(item))
            {
                Backgrounder.Wake();
                return;
            }
        }
        else if (type == CollectionChangeType.ItemRemoved)
        {
            DetachItem(item);
        }
    }

    /// <summary>
    /// Changes for other stations are ignored. The processor's result, true only when the station's
    /// release limit was raised, decides whether to wake the worker.
    /// </summary>
    private void SettingsService_StationChanged(int stationNumber)
    {
        if (stationNumber == Station.Number)
        {
            var settings = _settingsService.GetStation(stationNumber, true);
            if (_processor.UpdateStation(settings))
                Backgrounder.Wake();
        }
    }

    private readonly IMakeQueueMonitorProcessor _processor;
    private readonly IMakeQueue _queue;
    private readonly ISettingsService _settingsService;
    private readonly IState _state;
}
