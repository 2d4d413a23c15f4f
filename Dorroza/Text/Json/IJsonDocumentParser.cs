/*
 * Parses JSON text into a System.Text.Json JsonDocument with optional options; JsonDocument is
 * disposable, so the caller disposes it.
 */
using System.Text.Json;

namespace Dorroza.Text.Json;

public interface IJsonDocumentParser
{
    JsonDocument Parse(string json, JsonDocumentOptions options = default);
}
