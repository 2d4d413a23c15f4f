using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorroza.Json;

/// <summary>
/// Shared <see cref="JsonSerializerOptions" />.
/// </summary>
public static class SerializerOptions
{
    /// <summary>
    /// Leaves null values out when writing. Names keep their case, so what it writes reads back
    /// with the default options.
    /// </summary>
    public static JsonSerializerOptions Optimal { get; } = new()
    {
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
    };
}
