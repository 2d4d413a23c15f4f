/*
 * Creates a replacer bound to an order, current item or modifier, an optional flag and print
 * context.
 */
namespace Dorroza.Printing.Documents.Generation;

internal interface IParameterReplacerFactory
{
	IParameterReplacer CreateReplacer(PrintOrder order, PrintItem? currentItem, PrintItem? currentModifier, bool optional, int printer, int station, int printCount);
}
