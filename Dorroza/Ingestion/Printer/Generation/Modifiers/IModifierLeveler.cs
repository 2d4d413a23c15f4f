using Dorroza.Printing.Documents;

namespace Dorroza.Ingestion.Printer.Generation.Modifiers;

/// <summary>
/// Tracks modifier nesting while the lines are evaluated in order.
/// </summary>
public interface IModifierLeveler
{
    /// <summary>
    /// Gets the modifier level.
    /// </summary>
    int Level { get; }

    /// <summary>
    /// Evaluates the line.
    /// </summary>
    /// <param name="line">Line to evaluate.</param>
    /// <returns>true if modifier was found, otherwise returns false.</returns>
    bool Evaluate(Line line);
}
