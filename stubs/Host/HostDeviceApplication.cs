// Stand-in for WindowsDeviceApplication (011): ExitCore stops this host instead of closing a window.
using Dorroza.Application;

namespace Dorroza.Host;

internal class HostDeviceApplication(IServiceProvider serviceProvider) : DeviceApplication(serviceProvider)
{
    internal WebApplication? Host { get; set; }

    internal void Terminate() => OnTerminating();

    protected override void ExitCore()
    {
        Logger.LogTrace("Performing core application termination.");
        Host?.Lifetime.StopApplication();
    }
}
