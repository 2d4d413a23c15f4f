namespace Dorroza.Application.Monitoring;

/// <summary>
/// Follows the device's network status while initialized.
/// </summary>
internal interface ICommunicationStatusMonitor
{
    void Initialize();

    void Terminate();
}
