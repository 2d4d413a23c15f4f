using Dorroza.Persistence.System;
using System;

namespace Dorroza.Communication.Server.Authentication;

/// <summary>
/// Defines the functionality of the server authorization service.
/// </summary>
interface IAuthenticationService : IDisposable
{
    /// <summary>
    /// Gets the <see cref="AuthenticationStatus" /> value indicating the present state of the authorization service.
    /// </summary>
    AuthenticationStatus Status { get; }

    /// <summary>
    /// Gets the last date and time device was successfully authorized .
    /// </summary>
    DateTimeOffset? LastAuthenticated { get; }

    /// <summary>
    /// Starts the authorization to the service automatically when server communication is available.
    /// </summary>
    void Start();

    /// <summary>
    /// Terminate the authorization.
    /// </summary>
    void Stop();

    /// <summary>
    /// Attempts to either retrieve an existing authorization or create a new one.
    /// </summary>
    /// <param name="cancellationToken">A <see cref="CancellationToken" />.</param>
    /// <returns>A system token used to authenticate the device.</returns>
    Task<string?> AuthorizeAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Reset the authorization, if it is incorrectly registered in the server.
    /// When the authorization is already reset, the server responds with if there are no active registrations, and in that case service resets the authorization information and re-register the device.
    /// </summary>
    /// <param name="cancellationToken">A <see cref="CancellationToken" />.</param>
    Task ClearAuthorizationAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Occurs when authorization status was changed.
    /// </summary>
    event Action<AuthenticationStatus>? StatusChanged;

    /// <summary>
    /// Evaluate device registration.
    /// </summary>
    /// <param name="deviceRegistration">Current device registration.</param>
    Task EvaluateRegistrationAsync(DeviceRegistration deviceRegistration);
}
