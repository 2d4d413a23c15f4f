/*
 * Turns offset advancement on or off at the offset monitor, and wakes the state monitor when
 * enabling.
 */
using Dorroza.State.Services.Monitoring;

namespace Dorroza.State.Services;

internal class StateMaintenanceService(IOffsetMonitor offsetMonitor, IStateMonitor stateMonitor) : IStateMaintenanceService
{
    public void EnableOffsetAdvancement(bool enable)
    {
        offsetMonitor.Enable(enable);

        if (enable)
            stateMonitor.Wake();
    }
}
