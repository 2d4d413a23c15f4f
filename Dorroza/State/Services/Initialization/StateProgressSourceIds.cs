/*
 * String ids for progress sources, each equal to its constant's name.
 */
namespace Dorroza.State.Services.Initialization;

public static class StateProgressSourceIds
{
    public const string PullFromLeader = nameof(PullFromLeader);
    public const string PullFromServer = nameof(PullFromServer);
}
