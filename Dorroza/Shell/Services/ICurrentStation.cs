using Dorroza.Settings.Site;

namespace Dorroza.Shell.Services;

/// <summary>
/// The settings and open state of the station this device shows.
/// </summary>
internal interface ICurrentStation : IDisposable
{
    Station? Settings { get; }
    bool IsAssigned { get; }
    bool IsOpen { get; }
    event Action<bool>? IsOpenChanged;
    void InitializeSettings();
    bool StatusFiltersVisible();
}
