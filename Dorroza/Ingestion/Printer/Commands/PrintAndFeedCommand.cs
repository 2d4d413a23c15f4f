/*
 * Reads one payload byte after the two-byte code and passes a line count to the document builder's
 * Feed.
 */
using Dorroza.Ingestion.Printer.Documents;

namespace Dorroza.Ingestion.Printer.Commands;

internal class PrintAndFeedCommand(IDocumentBuilder documentBuilder) : ICommand
{
    private readonly IDocumentBuilder _documentBuilder = documentBuilder;

    public byte[] Code { get; } = [0x1B, 0x4A];

    public byte[] Execute(byte[] data)
    {
        // Any nonzero amount collapses to one line, so 0x18 feeds 1 and 0x00 feeds 0.
        int lineCount = data[2] == 0 ? 0 : 1;
        _documentBuilder.Feed(lineCount);
        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 1;
    }
}
