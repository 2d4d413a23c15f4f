/*
 * Pairs an authentication outcome code with the issued token. The constructor fixes both, and they
 * are read-only afterwards.
 */
namespace Dorroza.Authentication.Site;

public class AuthenticationResult
{
    private readonly AuthenticationResultCode _code;
    private readonly TokenInfo _token;

    public AuthenticationResult(AuthenticationResultCode code, TokenInfo token)
    {
        _code = code;
        _token = token;
    }

    public AuthenticationResultCode Code => _code;

    public TokenInfo Token => _token;
}
