/*
 * Registration outcomes. Success is zero, so it is the default.
 */
namespace Dorroza.Registration.Site;

public enum RegisterResultCode
{
    Success,

    Error,

    AlreadyRegistered,

    AuthCodeNotAvailable
}
