using Dorroza.Diagnostic.Site;
using Dorroza.Integrations.Site;

namespace Dorroza.Integrations.Server;

/// <summary>
/// Provides services for sending application data related service requests.
/// </summary>
internal interface IApplicationsServiceClient
{
    #region Methods

    /// <summary>
    /// Retrieves the current application data.
    /// </summary>
    /// <param name="records">The identifiers of existing records and updated times from which to evaluate changes since.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for canceling the asynchronous operation.</param>
    /// <returns>A <see cref="Task"/> containing the array of <see cref="Application"/> records and delete identifiers.</returns>
    Task<Site.Application[]> GetApplicationsAsync(RecordIdAndUpdated[] records, CancellationToken cancellationToken);

    #endregion Methods
}
