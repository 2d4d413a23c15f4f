/*
 * Converts Guids to and from JSON strings in URL-safe base64. Write base64-encodes ToByteArray,
 * swaps '/' and '+' for '_' and '-', and trims '=' padding. Read reverses the swaps and restores
 * the padding.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorroza.Printing.Serialization;

public class ShortGuidConverter : JsonConverter<Guid>
{
    public override Guid Read(
        ref Utf8JsonReader reader,
        Type typeToConvert,
        JsonSerializerOptions options)
    {
        var base64 = reader.GetString().Replace("_", "/").Replace("-", "+");

        // Add padding if needed
        switch (base64.Length % 4)
        {
            // A 16-byte Guid gives 22 characters after trimming; 22 % 4 = 2, so "==" brings it
            // back to 24.
            case 2:
                base64 += "==";
                break;
            case 3:
                base64 += "=";
                break;
        }

        try
        {
            return new Guid(Convert.FromBase64String(base64));
        }
        catch
        {
            // Input that isn't valid base64, or doesn't decode to exactly 16 bytes, yields
            // Guid.Empty instead of throwing.
            return Guid.Empty;
        }
    }

    public override void Write(
        Utf8JsonWriter writer,
        Guid value,
        JsonSerializerOptions options)
    {
        var base64 = Convert.ToBase64String(value.ToByteArray())
            .Replace("/", "_")
            .Replace("+", "-")
            .TrimEnd('=');
        writer.WriteStringValue(base64);
    }
}
