#nullable enable
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace Dorroza.Ordering;

/// <summary>
/// Static cache of optimized json options instances to help compensate
/// when consumers choose to not provide their own options.  The call
/// to Serializer.Serialize(...,<see cref="JsonSerializerOptions"/>) does
/// not cache the underlying resolver (<see cref="JsonTypeInfoResolver"/>)
/// and the downstream reflection-based JsonTypeInfo when null is provided.
/// </summary>
internal static class JsonSerializerOptionsCache
{
    /// <summary>
    /// The default json serializer options.
    /// </summary>
    internal static JsonSerializerOptions Default { get; } = new(Json.SerializerOptions.Optimal)
    {
        Converters = { new JsonStringEnumConverter() },
        TypeInfoResolver = OrderingSerializationSourceGenerationContext.Default
    };

    /// <summary>
    /// The web json serializer options.
    /// </summary>
    internal static JsonSerializerOptions Web { get; } = new(JsonSerializerDefaults.Web)
    {
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
        TypeInfoResolver = OrderingSerializationSourceGenerationContext.Default
    };
}
