/*
 * Pairs a registration outcome code with an auth code, both fixed by the constructor.
 */
namespace Dorroza.Registration.Site;

public class RegisterResult
{
    private readonly string _authCode;
    private readonly RegisterResultCode _resultCode;

    public string AuthCode => _authCode;

    public RegisterResultCode ResultCode => _resultCode;

    /// <summary>
    /// The result code comes first, then the auth code.
    /// </summary>
    public RegisterResult(RegisterResultCode resultCode, string authCode)
    {
        _authCode = authCode;
        _resultCode = resultCode;
    }
}
