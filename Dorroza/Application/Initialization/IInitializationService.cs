namespace Dorroza.Application.Initialization;

/// <summary>
/// Starts the application's services and shuts them down again.
/// </summary>
public interface IInitializationService
{
    /// <summary>
    /// Gets whether initialization has not finished yet.
    /// </summary>
    bool IsInitializing { get; }

    void CancelInitialization();

    /// <summary>
    /// Initializes the services; false when initialization failed or was canceled.
    /// </summary>
    Task<bool> InitializeServicesAsync();

    Task TerminateServicesAsync();
}
