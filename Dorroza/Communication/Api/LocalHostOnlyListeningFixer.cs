/*
 * Grants the current Windows user an HTTP URL reservation for the configured API port on all host
 * names by running netsh elevated. The attempt is made only when the listener reports
 * LocalHostOnly and the system is Windows. It succeeds only if the process starts and exits with
 * code 0.
 */
using System.ComponentModel;
using System.Diagnostics;
using Dorroza.Application;
using Dorroza.Diagnostics;
using Dorroza.Security.Principal;
using Dorroza.Devices;
using Dorroza.Runtime;

namespace Dorroza.Communication.Api;

internal class LocalHostOnlyListeningFixer : ILocalHostOnlyListeningFixer
{
    private readonly IDeviceSettingsProvider _deviceSettings;
    private readonly int _hostDevice;
    private readonly Listening.IListener _listener;
    private readonly IOperatingSystem _operatingSystem;
    private readonly IProcessFactory _processFactory;
    private readonly IWindowsIdentityStatics _windowsIdentityStatics;

    public LocalHostOnlyListeningFixer(Listening.IListener listener, IDeviceSettingsProvider deviceSettings,
        IProcessFactory processFactory, IDeviceHostConfigProperties hostDevice,
        IWindowsIdentityStatics windowIdentityStatics, IOperatingSystem operatingSystem)
    {
        _deviceSettings = deviceSettings;
        _hostDevice = hostDevice.Number;
        _listener = listener;
        _operatingSystem = operatingSystem;
        _processFactory = processFactory;
        _windowsIdentityStatics = windowIdentityStatics;
    }

    public async Task<bool> FixAsync()
    {
        if (!Validate()) return false;
        using var process = CreateProcess();
        // A Win32Exception at start, such as a declined elevation prompt, is reported as false
        // rather than thrown.
        try { process.Start(); }
        catch (Win32Exception) { return false; }
        await process.WaitForExitAsync();
        return process.ExitCode == 0;
    }

    private IProcess CreateProcess()
    {
        var process = _processFactory.CreateProcess();
        var identity = _windowsIdentityStatics.GetCurrent().Name;
        // The port is read fresh from the host device's settings on each call, and ApiPort must
        // hold a value.
        var port = _deviceSettings.GetSettings(_hostDevice).ApiPort!.Value;
        process.StartInfo = new ProcessStartInfo
        {
            FileName = "netsh",
            Arguments = $"http add urlacl url=http://+:{port}/ user=\"{identity}\"",
            CreateNoWindow = true,
            UseShellExecute = true,
            Verb = "runas"
        };
        return process;
    }

    private bool Validate()
    {
        if (_listener.Status != ListeningStatus.LocalHostOnly) return false;
        if (!_operatingSystem.IsWindows()) return false;
        return true;
    }
}
