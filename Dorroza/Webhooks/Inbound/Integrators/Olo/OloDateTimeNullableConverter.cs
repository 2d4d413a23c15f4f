using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorroza.Webhooks.Inbound.Integrators.Olo;

internal class OloDateTimeNullableConverter : JsonConverter<DateTime?>
{
    private const string Format = "yyyyMMdd HH:mm";

    public override DateTime? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType == JsonTokenType.Null)
            return null;

        string value = reader.GetString()!;

        if (string.IsNullOrWhiteSpace(value))
            return null;

        if (!DateTime.TryParseExact(value, Format, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsed))
            throw new JsonException($"Unable to parse '{value}' to DateTime with format '{Format}'.");

        return parsed;
    }

    public override void Write(Utf8JsonWriter writer, DateTime? value, JsonSerializerOptions options)
    {
        if (value == null)
            writer.WriteNullValue();
        else
            writer.WriteStringValue(value.Value.ToString(Format));
    }
}
