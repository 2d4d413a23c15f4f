namespace Dorroza.Communication.Server;

/// <summary>
/// Defines the observable authorization status states.
/// </summary>
public enum AuthenticationStatus
{
    /// <summary>
    /// Reported authentication states of the server communication.
    /// </summary>
    Authorized,
    CommunicationError,
    Failure,
    Pending,
    AlreadyRegistered,
    RegistrationReset
}
