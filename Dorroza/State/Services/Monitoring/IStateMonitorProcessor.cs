/*
 * Single processor for the monitor notifications: initialized with a host, told of day part,
 * capacity, schedule, settings, leadership and offset changes, then processed asynchronously for
 * an int.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.State.Services.Monitoring;

internal interface IStateMonitorProcessor
{
    void Initialize(IStateMonitorHost host);

    void OnActiveDayPartChanged();

    void OnCapacityChanged();

    void OnCapacityScheduleChanged();

    void OnDayPartSettingsChanged();

    void OnIsLeaderChanged();

    void OnOffsetChanged(DateTimeOffset newOffset);

    Task<int> ProcessAsync(CancellationToken cancellationToken);
}
