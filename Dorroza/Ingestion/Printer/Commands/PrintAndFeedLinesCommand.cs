/*
 * Reads one payload byte after the two-byte code and feeds the document builder by that many
 * lines.
 */
using Dorroza.Ingestion.Printer.Documents;

namespace Dorroza.Ingestion.Printer.Commands;

internal class PrintAndFeedLinesCommand(IDocumentBuilder documentBuilder) : ICommand
{
    private readonly IDocumentBuilder _documentBuilder = documentBuilder;

    public byte[] Code { get; } = [0x1B, 0x64];

    public byte[] Execute(byte[] data)
    {
        // data[2] is the first byte after the code, passed on unchanged as 0 to 255 lines.
        byte lineCount = data[2];
        _documentBuilder.Feed(lineCount);
        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 1;
    }
}
