namespace Dorroza.Data;

/// <summary>
/// The cache refresh host that can be activated.
/// Like <see cref="Dorroza.Cache.Threading.RefreshBackgrounder"/> that processes
/// registered <see cref="IRefreshTarget"/>'s.
/// </summary>
public interface IRefreshHost
{
    /// <summary>
    /// Requests refresh from an external trigger, can be used by <see cref="IRefreshTarget"/>
    /// when a retry is required (after some period).
    /// </summary>
    void Wake();
}
