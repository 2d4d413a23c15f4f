/*
 * Maps the single carriage-return byte to a zero-line feed on the document builder. It takes no
 * payload and gives an empty reply.
 */
using Dorroza.Ingestion.Printer.Documents;

namespace Dorroza.Ingestion.Printer.Commands;

internal class PrintAndCarriageReturnCommand(IDocumentBuilder documentBuilder) : ICommand
{
    private readonly IDocumentBuilder _documentBuilder = documentBuilder;

    public byte[] Code { get; } = [0x0D];

    public byte[] Execute(byte[] data)
    {
        _documentBuilder.Feed(0);
        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 0;
    }
}
