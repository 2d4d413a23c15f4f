/*
 * Binds a template, order, item list and printer, station and print-count values into a generator.
 */
using System.Collections.Generic;
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Printing.Documents.Generation;

internal interface IDocumentGeneratorFactory
{
	IDocumentGenerator CreateGenerator(Body template, PrintOrder order, IReadOnlyList<PrintItem> items, int printer, int station, int printCount);
}
