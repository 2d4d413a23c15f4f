/*
 * Lets an automation ask its host to wake.
 */
using Dorroza.State.Services.Monitoring.Queue;

namespace Dorroza.State.Services.Monitoring.Automation;

internal interface IAutomationHost
{
    void RequestWake();
}
