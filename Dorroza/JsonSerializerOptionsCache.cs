/*
 * Keeps one shared JSON options instance for callers to reuse.
 */
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Dorroza;

internal static class JsonSerializerOptionsCache {
    /// <summary>
    /// Web defaults give camelCase names; type metadata comes from the source-generated context.
    /// </summary>
    internal static JsonSerializerOptions Web { get; } = new(JsonSerializerDefaults.Web) {
        TypeInfoResolver = SerializationSourceGenerationContext.Default,
    };
}
