using Dorroza.Data;

namespace Dorroza.Device.Services.Refresh;

/// <summary>
/// Provides services for refreshing site information data.
/// </summary>
internal interface IRefreshMonitorInternal : IRefreshMonitor
{
    #region Methods

    /// <summary>
    /// Wakes the service for immediate refresh.
    /// </summary>
    /// <param name="target">The <see cref="IRefreshTarget"/> to refresh.</param>
    void Wake(IRefreshTarget target);

    #endregion Methods
}
