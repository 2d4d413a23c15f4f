using Dorroza.Data;
using Dorroza.Diagnostic.Site;
using Dorroza.Integrations.Site;

namespace Dorroza.Integrations;

/// <summary>
/// Provides services for management of diagnostic integrations.
/// </summary>
internal interface IApplicationServiceInternal : IApplicationService
{
    #region Properties

    /// <summary>Gets the indicator for if the service is loaded and available for use.</summary>
    bool IsLoaded { get; }

    /// <summary>Gets the event raised when the service requests a refresh.</summary>
    event Action RefreshNeeded;

    #endregion Properties

    #region Methods

    /// <summary>
    /// Retrieves an array of <see cref="Application"/>/
    /// </summary>
    /// <param name="records">The existing record identifiers and updates from which to evaluate changes.</param>
    /// <returns>An array of <see cref="Application"/>.</returns>
    Site.Application[] GetApplications(RecordIdAndUpdated[] records);
    
    /// <summary>
    /// Refreshes the diagnostic integration information.
    /// </summary>
    /// <param name="context">The <see cref="RefreshContext"/> for the refresh.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/> yielding a <see cref="bool"/> indicating true if site information was updated or false if not.</returns>
    Task<bool> RefreshApplicationsAsync(RefreshContext context, CancellationToken cancellationToken);

    #endregion Methods
}
