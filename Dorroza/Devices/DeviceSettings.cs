using System.Net;

namespace Dorroza.Devices;

/// <summary>
/// The site settings of one device that the device services need.
/// </summary>
public class DeviceSettings
{
    public bool ApiEnabled { get; set; }

    public int? ApiPort { get; set; }

    public bool Disabled { get; set; }

    public IPAddress? IPAddress { get; set; }

    public int? IPEndpoint { get; set; }

    public bool LeaderPreferred { get; set; }

    public string? Name { get; set; }

    public int? Port { get; set; }
}
