/*
 * Automation service with start and stop controls.
 */
namespace Dorroza.State.Services.Monitoring.Automation;

internal interface IAutomationService
{
    void Start();
    void Stop();
}
