using Dorroza.Authentication.Site;

namespace Dorroza.Devices.Server;

/// <summary>
/// Provides services for sending device data related service requests.
/// </summary>
internal interface IDevicesServiceClient
{
    #region Methods

    /// <summary>
    /// Retrieves the current device data.
    /// </summary>
    /// <param name="updatedSince">The time from which device records have been updated.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for canceling the asynchronous operation.</param>
    /// <returns>A <see cref="List{T}"/> of <see cref="Device"/> containing device configuration information.</returns>
    Task<List<Authentication.Site.Device>> GetDevicesAsync(DateTimeOffset? updatedSince, CancellationToken cancellationToken);

    #endregion Methods
}
