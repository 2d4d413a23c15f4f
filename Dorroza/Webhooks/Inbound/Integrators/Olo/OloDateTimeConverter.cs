using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorroza.Webhooks.Inbound.Integrators.Olo;

internal class OloDateTimeConverter : JsonConverter<DateTime>
{
    private const string Format = "yyyyMMdd HH:mm";

    public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        string value = reader.GetString();
        if (!DateTime.TryParseExact(value, Format, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsed))
            throw new JsonException($"Unable to parse '{value}' to DateTime with format '{Format}'.");

        return parsed;
    }

    public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options)
    {
        writer.WriteStringValue(value.ToString(Format));
    }
}
