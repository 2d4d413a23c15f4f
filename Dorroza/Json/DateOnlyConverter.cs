using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorroza.Json;

/// <summary>
/// Reads and writes a <see cref="DateOnly"/> as its ISO 8601 date text (yyyy-MM-dd).
/// </summary>
public class DateOnlyConverter : JsonConverter<DateOnly>
{
    public override DateOnly Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
        DateOnly.ParseExact(reader.GetString()!, "yyyy-MM-dd", CultureInfo.InvariantCulture);

    public override void Write(Utf8JsonWriter writer, DateOnly value, JsonSerializerOptions options) =>
        writer.WriteStringValue(value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
}
