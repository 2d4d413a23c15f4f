/*
 * Builds a Basic credential once, at class initialization, by UTF-8 encoding "username:password"
 * and Base64-encoding the bytes. Every call returns that same string.
 */
using System.Text;

namespace Dorroza.Communication.Server.Authorization;

public class BasicAuthorizationProvider : IBasicAuthorizationProvider
{
  private static string BuildBasicAuthorization(string username, string password)
  {
    string fullString = username + ":" + password;
    byte[] bytes = Encoding.UTF8.GetBytes(fullString);

    return Convert.ToBase64String(bytes);
  }

  private static readonly string _basicAuthorization = BuildBasicAuthorization("Device", "<device-password>");

  public string GetAuthorization() => _basicAuthorization;
}
