using System.Text.Json;

namespace Dorroza.Text.Json;

/// <summary>
/// JSON serialization behind an interface.
/// </summary>
public interface IJsonSerializer
{
    T? Deserialize<T>(string json, JsonSerializerOptions? options = null);
    object? Deserialize(string json, Type returnType, JsonSerializerOptions? options = null);
    T? Deserialize<T>(JsonDocument document, JsonSerializerOptions? options = null);
    string Serialize<T>(T value, JsonSerializerOptions? options = null);
    string Serialize(object? value, Type inputType, JsonSerializerOptions? options = null);
}
