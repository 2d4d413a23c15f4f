/*
 * Immutable holder of a located slot's release, start and finish times and its status, all set
 * once through the primary constructor.
 */
namespace Dorroza.State.Timing.Stations;

internal class LocatedSlot(DateTimeOffset release, DateTimeOffset start, DateTimeOffset finish, SlotStatus status)
{
    internal DateTimeOffset Finish { get; } = finish;
    internal DateTimeOffset Release { get; } = release;
    internal DateTimeOffset Start { get; } = start;
    internal SlotStatus Status { get; } = status;
}
