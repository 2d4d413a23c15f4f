using Dorroza.Settings.Site;

namespace Dorroza.Shell.Services;

/// <summary>
/// This device's settings and the site's system settings.
/// </summary>
internal interface ICurrentDevice : IDisposable
{
    DeviceSettings? Settings { get; }
    SystemSettings? System { get; }
    void InitializeSettings();
    bool IsConnected();
    bool IsLeader();
}
