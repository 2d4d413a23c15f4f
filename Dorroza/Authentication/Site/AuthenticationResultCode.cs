/*
 * Authentication outcome. Success is zero, so it is the default value.
 */
namespace Dorroza.Authentication.Site;

public enum AuthenticationResultCode
{
    Success,

    Error
}
