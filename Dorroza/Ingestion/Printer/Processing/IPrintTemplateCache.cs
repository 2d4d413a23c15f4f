using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Ingestion.Printer.Processing;

/// <summary>
/// Callers get clones, so changing a returned template never changes the cache.
/// </summary>
internal interface IPrintTemplateCache
{
    /// <summary>
    /// Returns a clone of the current template set (global if no specialized template, specialized otherwise)
    /// </summary>
    Body GetTemplate();
    /// <summary>
    /// Maintains internal specialized template set from provided template id. Throws InvalidOperationException if template cannot be loaded
    /// </summary>
    void SetTemplate(int? template);
}
