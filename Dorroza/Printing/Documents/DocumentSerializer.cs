/*
 * Converts Document objects to and from JSON with System.Text.Json, sharing one static options
 * instance that carries a DocumentJsonConverter; reading first checks a version number.
 */
using System;
using System.Text.Json;
using Dorroza.Settings.Site;
using Microsoft.Extensions.Logging;

namespace Dorroza.Printing.Documents;

internal class DocumentSerializer : IDocumentSerializer
{
    private static readonly JsonSerializerOptions _serializerOptions;

    static DocumentSerializer()
    {
        _serializerOptions = new JsonSerializerOptions();
        _serializerOptions.Converters.Add(new DocumentJsonConverter());
    }

    public int Version { get; } = 1;

    public Document Deserialize(string documentText, int version)
    {
        // Any version other than 1 throws before parsing.
        if (version != Version)
        {
            throw new NotSupportedException($"Unknown version {version}.");
        }

        return JsonSerializer.Deserialize<Document>(documentText, _serializerOptions);
    }

    public string Serialize(Document document, bool format = false)
    {
        // Indenting copies the shared options so the static instance stays unchanged for other
        // calls.
        var options = format ? new JsonSerializerOptions(_serializerOptions) { WriteIndented = true } : _serializerOptions;
        return JsonSerializer.Serialize(document, options);
    }
}
