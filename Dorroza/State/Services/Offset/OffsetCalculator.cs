/*
 * Computes the next offset by moving the local time back TargetStateAgeHours and asking state
 * maintenance for the last inactive end time relative to that cutoff.
 */
using Dorroza.State.Maintenance;

namespace Dorroza.State.Services.Offset;

internal class OffsetCalculator : IOffsetCalculator
{
    private readonly ITimeProvider _timeProvider;
    internal const int TargetStateAgeHours = 3;

    private readonly IStateMaintenance _stateMaintenance;

    public OffsetCalculator(IStateMaintenance stateMaintenance, ITimeProvider timeProvider)
    {
        _timeProvider = timeProvider;
        _stateMaintenance = stateMaintenance;
    }

    public DateTimeOffset CalculateNext()
    {
        // For example, a local now of 15:00 gives a cutoff of 12:00.
        var time = _timeProvider.GetLocalNow().AddHours(-TargetStateAgeHours);
        return _stateMaintenance.GetLastInactiveEndTime(time);
    }
}
