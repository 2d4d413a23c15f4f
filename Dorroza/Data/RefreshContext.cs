namespace Dorroza.Data;

/// <summary>
/// Context information about a refresh operation.
/// </summary>
/// <param name="triggers">The triggers that caused the refresh to occur.</param>
/// <param name="isServerConnected">Whether the device is connected to the server.</param>
/// <param name="isLeader">
/// Whether the device is the leader or <c>null</c> if the leader status has not been
/// determined.
/// </param>
/// <param name="leaderDevice">The unique identifier associated with the leader device.</param>
/// <param name="upgradeRequired">Whether a system upgrade is required.</param>
public class RefreshContext(RefreshTriggers triggers, bool isServerConnected, bool? isLeader,
	int? leaderDevice, bool upgradeRequired)
{
	/// <summary>
	/// Gets whether the device is the leader or <c>null</c> if the leader status has not
	/// been determined.
	/// </summary>
	public bool? IsLeader { get; } = isLeader;
	/// <summary>
	/// Gets whether the device is connected to the server.
	/// </summary>
	public bool IsServerConnected { get; } = isServerConnected;
	/// <summary>
	/// Gets the unique identifier associated with the leader device.
	/// </summary>
	public int? LeaderDevice { get; } = leaderDevice;
	/// <summary>
	/// Gets the triggers that caused the refresh to occur.
	/// </summary>
	public RefreshTriggers Triggers { get; } = triggers;
	/// <summary>
	/// Gets whether a system upgrade is required.
	/// </summary>
	public bool UpgradeRequired { get; } = upgradeRequired;
}
