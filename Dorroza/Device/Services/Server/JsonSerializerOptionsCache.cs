using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorroza.Device.Services.Server;

/// <summary>
/// Cached serializer options.
/// </summary>
internal static class JsonSerializerOptionsCache
{
    /// <summary>
    /// Gets the web serializer options.
    /// </summary>
    internal static JsonSerializerOptions Web => _web;

    /// <summary>
    /// Built once and reused, since creating options per call discards their metadata cache.
    /// </summary>
    private static readonly JsonSerializerOptions _web =
        new(JsonSerializerDefaults.Web)
        {
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
            TypeInfoResolver = DeviceServicesSerializationSourceGenerationContext.Default
        };
}
