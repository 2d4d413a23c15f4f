using System.Text.Json;
using System.Text.Json.Serialization;
using Dorroza.Settings.Server;

namespace Dorroza.Settings;

internal static partial class JsonSerializerOptionsCache
{
    /// <summary>
    /// Web defaults for the site's settings service; values equal to their type's default are left
    /// out when writing, and the source-generated context resolves type metadata.
    /// </summary>
    internal static JsonSerializerOptions Web { get; } = new(JsonSerializerDefaults.Web)
    {
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
        TypeInfoResolver = SettingsSerializationSourceGenerationContext.Default
    };
}
