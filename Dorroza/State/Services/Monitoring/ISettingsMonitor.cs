/*
 * Settings monitor with start and stop controls.
 */
namespace Dorroza.State.Services.Monitoring;

internal interface ISettingsMonitor
{
    void Start();

    void Stop();
}
