/*
 * Pairs a piece of text with a flag; as a record, its instances compare by value.
 */
namespace Dorroza.Printing.Templates.Elements;

public record TextToken(string Value, bool IsReplaceable);
