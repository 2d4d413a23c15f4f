using Dorroza.Integrations.Site;

namespace Dorroza.Integrations.Peering;

/// <summary>
/// Provides services for sending application data related peering messages.
/// </summary>
internal interface IApplicationsServiceClient
{
    #region Methods

    /// <summary>
    /// Requests latest data for the specified device.
    /// </summary>
    /// <param name="device">Device number.</param>
    /// <param name="records">The last known record data.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/>, yielding a <see cref="Application"/> array.</returns>
    Task<Site.Application[]> GetApplicationsAsync(int device, RecordIdAndUpdated[] records, CancellationToken cancellationToken);

    #endregion Methods
}
