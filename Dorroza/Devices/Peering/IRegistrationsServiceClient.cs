using Dorroza.Communication.Peer;
using Dorroza.Registration.Site;

namespace Dorroza.Devices.Peering;

/// <summary>
/// Provides services for sending device registration data related peering messages.
/// </summary>
internal interface IRegistrationsServiceClient
{
    #region Methods

    /// <summary>
    /// Requests latest data for the specified device.
    /// </summary>
    /// <param name="device">Device number.</param>
    /// <param name="updatedSince">The latest record update from the target device.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/>, yielding a <see cref="RecordsWithTime{T}"/> of <see cref="Registration"/>.</returns>
    Task<RecordsWithTime<Registration.Site.Registration>> GetRegistrationsAsync(int device, DateTimeOffset? updatedSince, CancellationToken cancellationToken);

    #endregion Methods
}
