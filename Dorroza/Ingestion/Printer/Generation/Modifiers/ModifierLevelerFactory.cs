/*
 * Returns a new leveler on each call, so indentation tracking starts again from level -1.
 */
namespace Dorroza.Ingestion.Printer.Generation.Modifiers;

internal class ModifierLevelerFactory : IModifierLevelerFactory
{
    public IModifierLeveler CreateLeveler() =>
        new ModifierLeveler();
}
