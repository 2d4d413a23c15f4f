/*
 * Holds one JSON options instance, created once and shared through Web. It uses web defaults,
 * skips properties that hold their default value when writing, and takes type metadata from a
 * generated serialization context.
 */
namespace Dorroza.Historical.Server;

using System.Text.Json;
using System.Text.Json.Serialization;

internal static class JsonSerializerOptionsCache
{
    private static readonly JsonSerializerOptions _web = new(JsonSerializerDefaults.Web)
    {
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
        TypeInfoResolver = HistoricalSerializationSourceGenerationContext.Default,
    };

    internal static JsonSerializerOptions Web
    {
        get { return _web; }
    }
}
