/*
 * Takes eight payload bytes after the three-byte code and passes two of them to SetImage on the
 * builder.
 */
using Dorroza.Ingestion.Printer.Documents;

namespace Dorroza.Ingestion.Printer.Commands;

internal class PrintNVGraphicsCommand(IDocumentBuilder documentBuilder) : ICommand
{
    private readonly IDocumentBuilder _documentBuilder = documentBuilder;

    public byte[] Code { get; } = [0x1D, 0x28, 0x4C];

    public byte[] Execute(byte[] data)
    {
        // Indexes 7 and 8 fall inside those eight payload bytes, so data must hold all eleven
        // bytes.
        byte kc1 = data[7];
        byte kc2 = data[8];
        _documentBuilder.SetImage(kc1, kc2);
        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 8;
    }
}
