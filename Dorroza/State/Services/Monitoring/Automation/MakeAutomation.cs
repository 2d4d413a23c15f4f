/*
 * Releases, starts and finishes make items in a make queue when each item's automation times pass,
 * acting only on the station's primary device. Initialize subscribes to queue changes and starts
 * the tracker, and Terminate undoes both. Each ProcessAsync pass sends the due commands and
 * returns the milliseconds until the earliest future release, start or finish time, or -1 when
 * none is pending. When an item with automation data is added, the host is woken to schedule a
 * pass.
 */
using Dorroza.State.Services.Monitoring.Queue;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.State.Services.Monitoring.Automation;

/// <summary>
/// Drives automated actions for a make station based on each make item's scheduled
/// <see cref="IProductionItemAutomation"/> values.
/// </summary>
internal class MakeAutomation : IStationAutomation
{
    private readonly IAutomationHost _host;
    private readonly IPrimaryStationDeviceTracker _primaryStationDeviceTracker;
    private readonly IMakeQueue _queue;
    private readonly IStateService _stateService;
    private readonly ITimeProvider _timeProvider;

    public MakeAutomation(
        IMakeQueue queue,
        IAutomationHost host,
        IStateService stateService,
        IPrimaryStationDeviceTracker primaryStationDeviceTracker,
        ITimeProvider timeProvider)
    {
        _host = host;
        _primaryStationDeviceTracker = primaryStationDeviceTracker;
        _queue = queue;
        _stateService = stateService;
        _timeProvider = timeProvider;
    }

    public void Initialize()
    {
        _queue.QueueChanged += Queue_Changed;
        _primaryStationDeviceTracker.Start();
    }

    public async Task<int> ProcessAsync(CancellationToken cancellationToken)
    {
        if (!_primaryStationDeviceTracker.IsPrimaryStationDevice)
        {
            // On a non-primary device nothing is sent and no timed wake is requested.
            return -1;
        }

        DateTimeOffset? nextTime = null;

        // Only unfinished items with automation data are considered; the queue is read fresh on
        // each pass.
        foreach (IMakeItem makeItem in _queue.GetItems().Where((i) => i.Automation != null && !i.IsFinished))
        {
            IProductionItemAutomation automation = makeItem.Automation!;

            // Release applies only when a release time is set and the item has not been released.
            if (automation.ReleaseTime.HasValue && !makeItem.IsReleased)
            {
                DateTimeOffset releaseTime = automation.ReleaseTime.Value;

                if (releaseTime <= _timeProvider.GetLocalNow())
                {
                    await ReleaseMakeItemAsync(makeItem);
                }
                else if (nextTime == null || releaseTime < nextTime.Value)
                {
                    nextTime = releaseTime;
                }
            }

            // Start applies only when a start time is set and the item has not been started.
            if (automation.StartTime.HasValue && !makeItem.IsStarted)
            {
                DateTimeOffset startTime = automation.StartTime.Value;

                if (startTime <= _timeProvider.GetLocalNow())
                {
                    // Release, start and finish run in that order within one pass, so an item
                    // whose three times have all passed gets all three commands in one call.
                    await StartMakeItemAsync(makeItem);
                }
                else if (nextTime == null || startTime < nextTime.Value)
                {
                    nextTime = startTime;
                }
            }

            // Finish needs only a finish time; it does not wait for the item to be released or
            // started.
            if (automation.FinishTime.HasValue)
            {
                DateTimeOffset finishTime = automation.FinishTime.Value;

                if (finishTime <= _timeProvider.GetLocalNow())
                {
                    await FinishMakeItemAsync(makeItem);
                }
                else if (nextTime == null || finishTime < nextTime.Value)
                {
                    nextTime = finishTime;
                }
            }
        }

        // Rounded up so the wake is not early: 1500.1 ms gives 1501. The result can be zero or
        // negative if the awaited commands took longer than the gap.
        return nextTime == null ? -1 : (int)Math.Ceiling((nextTime.Value - _timeProvider.GetLocalNow()).TotalMilliseconds);
    }

    public void Terminate()
    {
        _queue.QueueChanged -= Queue_Changed;
        _primaryStationDeviceTracker.Stop();
    }

    private async Task FinishMakeItemAsync(IMakeItem makeItem)
    {
        // Make commands identify the item by its own id and the queue's station, with no order id.
        var command = new FinishMakeItem
        {
            Item = makeItem.Id,
            Station = _queue.Station,
        };

        await _stateService.FinishMakeItemAsync(command);
    }

    private void Queue_Changed(CollectionChangeType type, IMakeItem item)
    {
        // Any added item with automation data wakes the host, even when none of its times are set.
        if (type == CollectionChangeType.ItemAdded && item.Automation != null)
        {
            _host.RequestWake();
        }
    }

    private async Task ReleaseMakeItemAsync(IMakeItem makeItem)
    {
        var command = new ReleaseMakeItem
        {
            Item = makeItem.Id,
            Station = _queue.Station,
        };

        await _stateService.ReleaseMakeItemAsync(command);
    }

    private async Task StartMakeItemAsync(IMakeItem makeItem)
    {
        var command = new StartMakeItem
        {
            Item = makeItem.Id,
            Station = _queue.Station,
        };

        await _stateService.StartMakeItemAsync(command);
    }
}
