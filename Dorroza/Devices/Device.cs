/*
 * Carries one device's connection and registration details as plain data. Every property except
 * IPEndpoint and LeaderPreferred is init-only, so only those two can change after the object is
 * built.
 */
using System.Net;

namespace Dorroza.Devices;

public class Device
{
    public string? AuthCode { get; init; }

    public IPAddress? IPAddress { get; init; }

    public int? IPEndpoint { get; set; }

    public bool IsDeleted { get; init; }

    public bool IsDisabled { get; init; }

    public bool IsRegistered { get; init; }

    public DateTimeOffset? LastConnectionFrom { get; init; }

    public DateTimeOffset? LastConnectionTo { get; init; }

    public IPAddress? LastIPAddress { get; init; }

    public bool LeaderPreferred { get; set; }

    public string? Name { get; init; }

    public int Number { get; init; }

    public int? Port { get; init; }

    public string? SystemId { get; init; }
}
