namespace Dorroza.Data;

/// <summary>
/// Can be used to detect which external condition triggered a change
/// to <see cref="Dorroza.Cache.Threading.RefreshBackgrounder"/>.
/// </summary>
[Flags]
public enum RefreshTriggers
{
    /// <summary>
    /// No known triggers. It is possible than new <see cref="IRefreshTarget"/> was
    /// added to the refresh host.
    /// </summary>
    None = 0,

    /// <summary>
    /// Reflects <see cref="IRefreshHost.Wake"/> call that initiates the first attempt
    /// to refresh the cache.
    /// </summary>
    Initial = 0x01,

    /// <summary>
    /// Reflects <see cref="IRefreshHost.Wake"/> call targeting a certain <see cref="IRefreshTarget"/>.
    /// </summary>
    Target = 0x02,

    /// <summary>
    /// Reports change to <see cref="Dorroza.Communication.Server.IServerCommunication.NotificationsAreConnected"/>.
    /// </summary>
    ServerConnectionStatus = 0x04,

    /// <summary>
    /// Device is not a leader and therefore is notified about the change.
    /// </summary>
    IsLeaderChanged = 0x08,

    /// <summary>
    /// Device is a leader and therefore can schedule new cache refresh otherwise. 
    /// </summary>
    LeaderChanged = 0x10,

    /// <summary>
    /// Current refresh loop is being invoked for a retry of failed initial or device refresh operation.
    /// </summary>
    Retry = 0x20
}
