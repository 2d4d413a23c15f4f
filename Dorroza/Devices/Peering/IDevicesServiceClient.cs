using Dorroza.Authentication.Site;
using Dorroza.Communication.Peer;

namespace Dorroza.Devices.Peering;

/// <summary>
/// Provides services for sending device data related peering messages.
/// </summary>
internal interface IDevicesServiceClient
{
    #region Methods

    /// <summary>
    /// Requests latest data for the specified device.
    /// </summary>
    /// <param name="device">Device number.</param>
    /// <param name="updatedSince">The latest record update from the target device.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/>, yielding a <see cref="RecordsWithTime{T}"/> of <see cref="Device"/>.</returns>
    Task<RecordsWithTime<Authentication.Site.Device>> GetDevicesAsync(int device, DateTimeOffset? updatedSince, CancellationToken cancellationToken);

    #endregion Methods
}
