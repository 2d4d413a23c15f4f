/*
 * Compares a template line with a document line, given a wrap suffix and partial flag, yielding a
 * LineCompareResult.
 */
using Dorroza.Printing.Documents;

namespace Dorroza.Ingestion.Printer.Generation.Resolution;

public interface ILineComparer
{
    LineCompareResult Compare(Dorroza.Printing.Templates.Elements.Line template, Line document, string wrapSuffix, bool partial);
}
