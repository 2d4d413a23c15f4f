/*
 * Lets a monitor wake the host it belongs to.
 */
namespace Dorroza.State.Services.Monitoring;

internal interface IStateMonitorHost
{
    void Wake();
}
