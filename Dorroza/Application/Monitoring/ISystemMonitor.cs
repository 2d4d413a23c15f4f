namespace Dorroza.Application.Monitoring;

/// <summary>
/// Runs the system checks periodically while started.
/// </summary>
internal interface ISystemMonitor
{
    void Start();

    void Stop();
}
