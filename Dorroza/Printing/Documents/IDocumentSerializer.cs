/*
 * Converts documents to and from text, reading with an explicit version and optionally formatting
 * the output.
 */
namespace Dorroza.Printing.Documents;

public interface IDocumentSerializer
{
    int Version { get; }
    Document Deserialize(string documentText, int version);
    string Serialize(Document document, bool format = false);
}
