using System.Text.Json;

namespace Dorroza.Text.Json;

/// <summary>
/// Implementation of <see cref="IJsonDocumentParser"/> on <see cref="JsonDocument"/>.
/// </summary>
internal class JsonDocumentParser : IJsonDocumentParser
{
    public JsonDocument Parse(string json, JsonDocumentOptions options = default) => JsonDocument.Parse(json, options);
}
