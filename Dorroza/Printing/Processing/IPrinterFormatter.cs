/*
 * Adapts a document for a specific printer and returns the resulting Document.
 */
using Dorroza.Printing.Documents;
using Dorroza.Printing.Printer;

namespace Dorroza.Printing.Processing;

interface IPrinterFormatter
{
  Document Format(Document document, IPrinter printer);
}
