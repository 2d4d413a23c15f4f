/*
 * Names the three code page numbers that the table mapping produces.
 */
namespace Dorroza.Ingestion.Printer.Documents;

internal static class CodePageId
{
    internal const int Iso8859_7 = 28597;
    internal const int PC437 = 437;
    internal const int Windows1252 = 1252;
}
