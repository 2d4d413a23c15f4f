using Dorroza.Data;
using Dorroza.Integrations.Site;

namespace Dorroza.Integrations;

/// <summary>
/// Provides access to remote diagnostic integrations.
/// </summary>
internal interface IRemoteApplicationProvider
{
    #region Methods

    /// <summary>
    /// Retrieves the set of remote diagnostic integrations.
    /// </summary>
    /// <param name="records">The time at which to evaluate record updates from.</param>
    /// <param name="context">The <see cref="RefreshContext"/> for the refresh.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/> containing the set of integrations retrieved.</returns>
    Task<IEnumerable<Site.Application>> GetApplicationsAsync(RecordIdAndUpdated[] records, RefreshContext context, CancellationToken cancellationToken);

    #endregion Methods
}
