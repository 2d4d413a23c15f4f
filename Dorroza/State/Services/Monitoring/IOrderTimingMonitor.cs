/*
 * Order timing monitor with start and stop controls.
 */
namespace Dorroza.State.Services.Monitoring;

internal interface IOrderTimingMonitor
{
    void Start();
    void Stop();
}
