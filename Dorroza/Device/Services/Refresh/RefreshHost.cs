/*
 * Gives one refresh target a way to request its own refresh: Wake sets that target's Target
 * trigger in the monitor and wakes the monitor's background loop.
 */
using Dorroza.Data;

namespace Dorroza.Device.Services.Refresh
{
    internal class RefreshHost : IRefreshHost
    {
        private readonly IRefreshTarget _target;
        private readonly IRefreshMonitorInternal _monitor;

        public RefreshHost(IRefreshTarget target, IRefreshMonitorInternal monitor)
        {
            _target = target;
            _monitor = monitor;
        }

        public void Wake()
        {
            _monitor.Wake(_target);
        }
    }
}
