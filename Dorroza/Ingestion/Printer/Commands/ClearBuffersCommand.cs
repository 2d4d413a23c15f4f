using Dorroza.Ingestion.Printer.Documents;

namespace Dorroza.Ingestion.Printer.Commands;

/// <summary>
/// DLE DC4 fn=8: clears the receive and print buffers, so the content collected so far is dropped,
/// and answers with the clear-buffers response (header 0x37, identifier 0x25, NUL).
/// </summary>
internal class ClearBuffersCommand(IDocumentBuilder documentBuilder) : ICommand
{
    private readonly IDocumentBuilder _documentBuilder = documentBuilder;

    public byte[] Code { get; } = [0x10, 0x14, 0x08, 0x01, 0x03, 0x14, 0x01, 0x06, 0x02, 0x08];

    public byte[] Execute(byte[] data)
    {
        _documentBuilder.Build();
        return [0x37, 0x25, 0x00];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 0;
    }
}
