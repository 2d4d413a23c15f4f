/*
 * Starts and stops queue monitoring, exposing counts of monitors and printers.
 */
namespace Dorroza.State.Services.Monitoring.Queue;

internal interface IQueueMonitorOrchestrator
{
    int MonitorCount { get; }
    int PrinterCount { get; }
    void Start();
    void Stop();
}
