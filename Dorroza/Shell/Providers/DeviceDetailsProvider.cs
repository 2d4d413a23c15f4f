using Dorroza.Devices.Peering;

namespace Dorroza.Shell.Providers;

internal class DeviceDetailsProvider(IDeviceStatusService deviceStatusService) : IDeviceDetailsProvider
{
    /// <summary>
    /// The devices that the status service knows, in name order.
    /// </summary>
    public List<DeviceDetails> GetDevices() =>
        deviceStatusService.GetDeviceStatuses()
            .OrderBy(i => i.Name)
            .Select(i => new DeviceDetails
            {
                Connected = i.IsConnected,
                Enabled = !i.IsDisabled,
                IPAddress = i.IPAddress?.ToString(),
                Leader = i.IsLeader,
                Name = i.Name,
                Number = i.Device,
                Version = i.Version
            })
            .ToList();
}

public class DeviceDetails
{
    public bool Connected { get; set; }
    public bool Enabled { get; set; }
    public string? IPAddress { get; set; }
    public bool Leader { get; set; }
    public string Name { get; set; }
    public int Number { get; set; }
    public Version? Version { get; set; }
}
