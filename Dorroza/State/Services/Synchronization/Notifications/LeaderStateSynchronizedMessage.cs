/*
 * Immutable notification naming the leader device, the kind of leader state change and, when there
 * is one, the follower device. Every value is set once in the constructor and exposed read-only.
 */
namespace Dorroza.State.Services.Synchronization.Notifications;

using Dorroza.Notification.Site;

internal class LeaderStateSynchronizedMessage : IMessage
{
    private readonly LeaderStateChangeType _changeType;
    private readonly int? _followerDevice;
    private readonly int _leaderDevice;

    public LeaderStateChangeType ChangeType => _changeType;
    public int? FollowerDevice => _followerDevice;
    public int LeaderDevice => _leaderDevice;

    public LeaderStateSynchronizedMessage(int leaderDevice, LeaderStateChangeType changeType, int? followerDevice)
    {
        _changeType = changeType;
        _followerDevice = followerDevice;
        _leaderDevice = leaderDevice;
    }
}
