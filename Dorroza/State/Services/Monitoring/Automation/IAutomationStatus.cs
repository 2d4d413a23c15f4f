/*
 * Read-write flag recording whether automation is running.
 */
namespace Dorroza.State.Services.Monitoring.Automation;

internal interface IAutomationStatus
{
    bool IsRunning { get; set; }
}
