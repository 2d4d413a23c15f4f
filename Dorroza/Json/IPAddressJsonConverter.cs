using System.Net;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorroza.Json;

/// <summary>
/// Reads and writes an <see cref="IPAddress"/> as its text form.
/// </summary>
public class IPAddressJsonConverter : JsonConverter<IPAddress>
{
    public override IPAddress? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        var text = reader.GetString();
        return string.IsNullOrEmpty(text) ? null : IPAddress.Parse(text);
    }

    public override void Write(Utf8JsonWriter writer, IPAddress value, JsonSerializerOptions options) =>
        writer.WriteStringValue(value.ToString());
}
