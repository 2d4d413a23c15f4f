/*
 * State monitor that starts, stops, reports whether it runs and can be woken.
 */
namespace Dorroza.State.Services.Monitoring;

internal interface IStateMonitor
{
    bool IsRunning { get; }

    void Start();

    void Stop();

    void Wake();
}
