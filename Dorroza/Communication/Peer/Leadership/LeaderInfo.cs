namespace Dorroza.Communication.Peer.Leadership;

/// <summary>
/// Contains information about leadership status and the identifier of the device.
/// </summary>
/// <param name="IsLeader">Whether the device is the leader.</param>
/// <param name="Device">The device identifier.</param>
/// <since>0.1.0</since>
public readonly record struct LeaderInfo(bool IsLeader, int Device);
