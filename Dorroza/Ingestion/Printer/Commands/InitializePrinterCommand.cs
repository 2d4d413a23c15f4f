/*
 * Handles the two-byte reset code by calling Reset on the shared document builder. It takes no
 * payload bytes and gives an empty reply.
 */
using Dorroza.Ingestion.Printer.Documents;

namespace Dorroza.Ingestion.Printer.Commands;

internal class InitializePrinterCommand(IDocumentBuilder documentBuilder) : ICommand
{
    private readonly IDocumentBuilder _documentBuilder = documentBuilder;

    public byte[] Code { get; } = [0x1B, 0x40];

    public byte[] Execute(byte[] data)
    {
        _documentBuilder.Reset();
        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 0;
    }
}
