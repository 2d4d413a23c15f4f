using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace Dorroza.Persistence.System;

/// <summary>
/// Builds the Verification value that each stored record carries: a SHA-256 digest of its fields,
/// so a record changed outside the program no longer matches.
/// </summary>
internal static class VerificationHash
{
    public static string Generate(params object?[] values)
    {
        var text = string.Join('\u001f', values.Select(Format));

        return Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(text)));
    }

    private static string Format(object? value) => value switch
    {
        null => string.Empty,
        DateTimeOffset time => time.ToString(@"o", CultureInfo.InvariantCulture),
        global::System.Collections.IEnumerable items and not string => string.Join(',', items.Cast<object?>().Select(Format)),
        IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
        _ => value.ToString() ?? string.Empty
    };
}
