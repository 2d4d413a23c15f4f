using Dorroza.Integrations.Site;

namespace Dorroza.Integrations;

/// <summary>
/// Provides services for management of diagnostic integrations.
/// </summary>
public interface IApplicationService
{
    #region Properties

    /// <summary>Gets the event raised when a diagnostic integration has been updated.</summary>
    event Action ApplicationsChanged;

    /// <summary>Gets the event raised when the service is loaded and available for use.</summary>
    event Action Loaded;

    #endregion Properties

    #region Methods

    /// <summary>
    /// Retrieves the specified integration.
    /// </summary>
    /// <param name="accessKey">The access key for the application.</param>
    /// <param name="accessSecret">The access secret for the application.</param>
    /// <returns>An <see cref="Application"/> or <see langword="null"/> if not found.</returns>
    Site.Application GetApplication(string accessKey, string accessSecret);

    /// <summary>
    /// Retrieves the current set of diagnostic integrations.
    /// </summary>
    /// <returns>A <see cref="IReadOnlyList{T}"/> containing diagnostic integrations.</returns>
    IReadOnlyList<Site.Application> GetApplications();

    /// <summary>
    /// Initializes the service.
    /// </summary>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/>.</returns>
    Task InitializeAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Sets the applications records to update the system with.
    /// </summary>
    /// <param name="ids">The identifiers for the site.</param>
    /// <returns>An awaitable <see cref="Task"/>.</returns>
    Task SetApplicationsAsync(Guid[] ids);

    /// <summary>
    /// Terminates the service.
    /// </summary>
    /// <returns>An awaitable <see cref="Task"/>.</returns>
    Task TerminateAsync();

    #endregion Methods
}
