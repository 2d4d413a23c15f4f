namespace Dorroza.Communication.Server.Connection;

/// <summary>
/// Extensions of <see cref="DateTimeOffset" /> for server requests.
/// </summary>
public static class DateTimeOffsetExtensions
{
    /// <summary>
    /// Writes the value in round-trip format and escapes it for a query string, so its '+' stays a plus.
    /// </summary>
    public static string UrlEncode(this DateTimeOffset value)
        => Uri.EscapeDataString(value.ToString("o"));
}
