using System.Text.Json;

namespace Dorroza.Settings;

/// <summary>
/// Shared serializer options of the settings.
/// </summary>
internal static partial class JsonSerializerOptionsCache
{
    /// <summary>
    /// Default options, for the settings that an integration stores as JSON.
    /// </summary>
    internal static JsonSerializerOptions Default { get; } = new();
}
