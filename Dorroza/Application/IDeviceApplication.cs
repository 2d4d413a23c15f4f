namespace Dorroza.Application;

/// <summary>
/// The running device application.
/// </summary>
public interface IDeviceApplication
{
    /// <summary>
    /// Performs any activities required to exit the application.
    /// </summary>
    void Exit();

    /// <summary>
    /// Initializes all application services.
    /// </summary>
    Task InitializeAsync();
}
