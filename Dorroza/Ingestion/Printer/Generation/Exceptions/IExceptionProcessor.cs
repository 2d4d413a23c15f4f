using System;
using System.Collections.Generic;
using E = Dorroza.Printing.Templates.Elements.Exception;

namespace Dorroza.Ingestion.Printer.Generation.Exceptions;

/// <summary>
/// Groups matched template regions into items and modifiers by applying the exception rules, which
/// are keyed by name.
/// </summary>
public interface IExceptionProcessor
{
    /// <summary>
    /// Called when all items are finished processing. This adds any remaining modifiers to the current item, or
    /// adds the item to the order if it is not already added.
    /// </summary>
    void Finish();

    /// <summary>
    /// Process the matching <see cref="TemplateMatch"/>s in the document.
    /// </summary>
    void Process(List<TemplateMatch> itemMatches, Dictionary<string, E> exceptions);
}
