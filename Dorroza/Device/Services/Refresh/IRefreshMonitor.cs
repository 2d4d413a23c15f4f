namespace Dorroza.Device.Services.Refresh;

/// <summary>
/// Provides services for refreshing site information data.
/// </summary>
public interface IRefreshMonitor
{
    #region Methods

    /// <summary>
    /// Starts the service.
    /// </summary>
    void Start();

    /// <summary>
    /// Stops the service.
    /// </summary>
    void Stop();

    #endregion Methods
}
