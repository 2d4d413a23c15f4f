using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Dorroza.Communication;

/// <summary>
/// Reads the network's state from the operating system and follows its changes.
/// </summary>
public class CommunicationStatus : ICommunicationStatus
{
    private volatile IReadOnlyList<IPAddress> _localIPAddresses;
    private volatile bool _isNetworkAvailable;

    public CommunicationStatus()
    {
        _isNetworkAvailable = NetworkInterface.GetIsNetworkAvailable();
        _localIPAddresses = ReadLocalIPAddresses();
        NetworkChange.NetworkAvailabilityChanged += (_, e) => Update(e.IsAvailable);
        NetworkChange.NetworkAddressChanged += (_, _) => Update(NetworkInterface.GetIsNetworkAvailable());
    }

    /// <inheritdoc />
    public bool IsNetworkAvailable => _isNetworkAvailable;

    /// <inheritdoc />
    public IReadOnlyList<IPAddress> LocalIPAddresses => _localIPAddresses;

    /// <inheritdoc />
    public event Action<bool>? NetworkAvailabilityChanged;

    private void Update(bool isAvailable)
    {
        _localIPAddresses = ReadLocalIPAddresses();
        if (_isNetworkAvailable == isAvailable)
            return;

        _isNetworkAvailable = isAvailable;
        NetworkAvailabilityChanged?.Invoke(isAvailable);
    }

    private static IReadOnlyList<IPAddress> ReadLocalIPAddresses()
        => NetworkInterface.GetAllNetworkInterfaces()
            .Where(i => i.OperationalStatus == OperationalStatus.Up && i.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            .SelectMany(i => i.GetIPProperties().UnicastAddresses)
            .Select(a => a.Address)
            .Where(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a))
            .ToList();
}
