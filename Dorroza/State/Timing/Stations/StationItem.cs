/*
 * Holds one make item's planned release, start and finish, with no setters, so a change of plan is
 * made by building a new entry. Replacing points to the entry a re-plan superseded so that it can
 * be put back.
 */
namespace Dorroza.State.Timing.Stations;

internal class StationItem
{
    public StationItem
    (
        IMakeItem makeItem,
        DateTimeOffset expectedRelease,
        DateTimeOffset expectedStart,
        DateTimeOffset expectedFinish,
        StationItem? replacing = null
    )
    {
        ExpectedFinish = expectedFinish;
        ExpectedRelease = expectedRelease;
        ExpectedStart = expectedStart;
        MakeItem = makeItem;
        Replacing = replacing;
    }

    internal DateTimeOffset ExpectedFinish { get; }

    internal DateTimeOffset ExpectedRelease { get; }

    internal DateTimeOffset ExpectedStart { get; }

    internal IMakeItem MakeItem { get; }

    internal StationItem? Replacing { get; }
}
