// Stand-in for WindowsDeviceApplication (011): ExitCore stops this host instead of closing a window.
using Dorroza.Application;

namespace Dorroza.Host;

internal class HostDeviceApplication(IServiceProvider serviceProvider) : DeviceApplication(serviceProvider), IDeviceApplication
{
    private readonly Lock _lock = new();
    private Task? _initialization;

    internal WebApplication? Host { get; set; }

    /// <summary>
    /// The Windows program has one window, so the device initializes once; every page that connects
    /// here (a reload, a second tab) shares that one initialization.
    /// </summary>
    public new Task InitializeAsync()
    {
        lock (_lock)
            return _initialization ??= base.InitializeAsync();
    }

    internal void Terminate() => OnTerminating();

    protected override void ExitCore()
    {
        Logger.LogTrace("Performing core application termination.");
        Host?.Lifetime.StopApplication();
    }
}
