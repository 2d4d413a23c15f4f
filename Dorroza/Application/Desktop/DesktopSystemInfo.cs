/*
 * Reports the machine name and a platform string taken from the runtime's OS description, computed
 * once per instance with a leading "Microsoft " prefix removed.
 */
using System.Runtime.InteropServices;

namespace Dorroza.Application.Desktop;

internal class DesktopSystemInfo : ISystemInfo
{
    public string DeviceName => System.Environment.MachineName;

    public string Platform => _platform.Value;

    private static string GetPlatform()
    {
        var platform = RuntimeInformation.OSDescription;
        // For example "Microsoft Windows 10.0" becomes "Windows 10.0"; any other description
        // passes through unchanged.
        if (platform.StartsWith("Microsoft "))
        {
            platform = platform["Microsoft ".Length..];
        }

        return platform;
    }

    private readonly Lazy<string> _platform = new(GetPlatform);
}
