using System.Text.Json;

namespace Dorroza.Logging;

/// <summary>
/// Declared from BiteEvent, another version's webhook event, which writes its log message with it.
/// </summary>
public static class ObjectExtensions
{
    public static string AsJson(this object value, JsonSerializerOptions options) => JsonSerializer.Serialize(value, options);
}
