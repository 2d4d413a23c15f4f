/*
 * Creates an IModifierLeveler instance on each call.
 */
namespace Dorroza.Ingestion.Printer.Generation.Modifiers;

internal interface IModifierLevelerFactory
{
    IModifierLeveler CreateLeveler();
}
