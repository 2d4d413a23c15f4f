/*
 * Builds a DocumentWithInfo either from a Document, with an optional clearPhone flag, or from a
 * persistence DocumentInfo.
 */
using Dorroza.Printing.Documents;
using Dorroza.Ingestion.Printer.Persistence;

namespace Dorroza.Ingestion.Printer.Processing;

internal interface IDocumentTranslator
{
    DocumentWithInfo ToDocumentWithInfo(Document document, bool clearPhone = false);

    DocumentWithInfo ToDocumentWithInfo(DocumentInfo i);
}
