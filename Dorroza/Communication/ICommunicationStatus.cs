using System.Net;

namespace Dorroza.Communication;

/// <summary>
/// The state of this device's network.
/// </summary>
public interface ICommunicationStatus
{
    /// <summary>
    /// Gets whether a network is available.
    /// </summary>
    bool IsNetworkAvailable { get; }

    /// <summary>
    /// Gets the addresses of this device's network interfaces that are up, loopback left out.
    /// </summary>
    IReadOnlyList<IPAddress> LocalIPAddresses { get; }

    /// <summary>
    /// Occurs when the network becomes available or unavailable.
    /// </summary>
    event Action<bool>? NetworkAvailabilityChanged;
}
