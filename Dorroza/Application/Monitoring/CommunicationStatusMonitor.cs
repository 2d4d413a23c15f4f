using Dorroza.Communication;

namespace Dorroza.Application.Monitoring;

/// <summary>
/// Logs the device's network status when initialized and each time the network comes or goes.
/// </summary>
internal class CommunicationStatusMonitor(ICommunicationStatus communicationStatus, ILogger<CommunicationStatusMonitor> logger)
    : ICommunicationStatusMonitor
{
    public void Initialize()
    {
        communicationStatus.NetworkAvailabilityChanged += CommunicationStatus_NetworkAvailabilityChanged;
        CommunicationStatus_NetworkAvailabilityChanged(communicationStatus.IsNetworkAvailable);
    }

    public void Terminate() => communicationStatus.NetworkAvailabilityChanged -= CommunicationStatus_NetworkAvailabilityChanged;

    private void CommunicationStatus_NetworkAvailabilityChanged(bool isAvailable)
    {
        if (isAvailable)
            logger.LogInformation("Network available with addresses {Addresses}.", string.Join(", ", communicationStatus.LocalIPAddresses));
        else
            logger.LogWarning("Network unavailable.");
    }
}
