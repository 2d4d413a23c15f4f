/*
 * Internal yes-or-no check of a name and value pair, taking a forceTrim flag.
 */
namespace Dorroza.Ingestion.Printer.Generation.Replaceables;

internal interface IReplaceableValidator
{
    bool IsValid(string name, string value, bool forceTrim);
}
