using Dorroza.Communication.Server.Connection;
using Dorroza.Registration.Site;

namespace Dorroza.Communication.Server.Clients;

/// <summary>
/// A client of the server device registration services.
/// </summary>
interface IRegistrationsServiceClientInternal : IRegistrationsServiceClient
{
    /// <summary>
    /// Delete device registration in server by device.
    /// </summary>
    /// <param name="cancellationToken">A <see cref="CancellationToken" />.</param>
    Task DeleteDeviceRegistrationAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Create device registration in server by device.
    /// </summary>
    /// <param name="registrationInfo">Registration information of device.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken" />.</param>
    Task<RegisterResult> RegisterAsync(RegisterRequest registrationInfo, CancellationToken cancellationToken);
}
