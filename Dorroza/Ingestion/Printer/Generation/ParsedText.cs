namespace Dorroza.Ingestion.Printer.Generation;

/// <summary>
/// Values read from a text block for the replaceable tokens of a template text element, in the
/// order of the tokens.
/// </summary>
public record ParsedText(string[] ParsedValues);
