/*
 * Internal resolver that exposes a modifiers delimiter and returns a list of template matches.
 */
namespace Dorroza.Ingestion.Printer.Generation.Resolution;

internal interface ITemplateResolver
{
    string ModifiersDelimiter { get; }
    System.Collections.Generic.List<TemplateMatch> Resolve();
}
