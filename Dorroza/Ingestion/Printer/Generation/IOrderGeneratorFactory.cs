/*
 * Creates an order generator for one Document paired with one Body template.
 */
using Dorroza.Ingestion.Printer.Documents;
using Dorroza.Printing.Documents;
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Ingestion.Printer.Generation;

public interface IOrderGeneratorFactory
{
    IOrderGenerator CreateGenerator(Document document, Body template);
}
