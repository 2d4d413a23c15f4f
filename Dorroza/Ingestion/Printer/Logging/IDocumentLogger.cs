/*
 * Asynchronously logs a document together with whether its ingestion succeeded.
 */
using Dorroza.Printing.Documents;

namespace Dorroza.Ingestion.Printer.Logging;

internal interface IDocumentLogger
{
    Task LogDocumentAsync(Document document, bool ingestionSucceeded);
}
