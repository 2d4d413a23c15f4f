/*
 * Init-only snapshot of one device's status. Every property is required, so each must be set in
 * the initializer even when its value is null.
 */
namespace Dorroza.Devices.Peering;

using System;
using System.Net;

public class DeviceStatus
{
    public required int Device { get; init; }
    public required IPAddress? IPAddress { get; init; }
    public required int? Port { get; init; }
    public required bool IsConnected { get; init; }
    public required bool IsDisabled { get; init; }
    public required bool IsHost { get; init; }
    public required bool IsLeader { get; init; }
    public required bool IsRegistered { get; init; }
    public required DateTimeOffset? LastConnected { get; init; }
    public required string Name { get; init; }
    public required string? SystemId { get; init; }
    public required Version? Version { get; init; }
}
