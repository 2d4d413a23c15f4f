using System.Text.Json;

namespace Dorroza.Text.Json;

/// <summary>
/// Implementation of <see cref="IJsonSerializer"/> on <see cref="JsonSerializer"/>.
/// </summary>
internal class TextJsonSerializer : IJsonSerializer
{
    public T? Deserialize<T>(string json, JsonSerializerOptions? options = null) =>
        JsonSerializer.Deserialize<T>(json, options);

    public object? Deserialize(string json, Type returnType, JsonSerializerOptions? options = null) =>
        JsonSerializer.Deserialize(json, returnType, options);

    public T? Deserialize<T>(JsonDocument document, JsonSerializerOptions? options = null) =>
        document.Deserialize<T>(options);

    public string Serialize<T>(T value, JsonSerializerOptions? options = null) =>
        JsonSerializer.Serialize(value, options);

    public string Serialize(object? value, Type inputType, JsonSerializerOptions? options = null) =>
        JsonSerializer.Serialize(value, inputType, options);
}
