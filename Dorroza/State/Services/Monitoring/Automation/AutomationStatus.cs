/*
 * Holds the running flag that AutomationService sets when automation starts or stops.
 */
namespace Dorroza.State.Services.Monitoring.Automation;

internal class AutomationStatus : IAutomationStatus
{
    public bool IsRunning { get; set; }
}
