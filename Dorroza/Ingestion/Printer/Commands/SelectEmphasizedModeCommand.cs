/*
 * Reads one byte after the two-byte code and switches bold on or off in the document builder.
 */
using Dorroza.Ingestion.Printer.Documents;

namespace Dorroza.Ingestion.Printer.Commands;

internal class SelectEmphasizedModeCommand(IDocumentBuilder documentBuilder) : ICommand
{
    private readonly IDocumentBuilder _documentBuilder = documentBuilder;

    public byte[] Code { get; } = [0x1B, 0x45];

    public byte[] Execute(byte[] data)
    {
        // Only the low bit is tested, so 0x31 turns bold on and 0x30 turns it off.
        bool isOn = ((data[2] & 0x01) == 0x01);
        _documentBuilder.SetBold(isOn);
        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 1;
    }
}
