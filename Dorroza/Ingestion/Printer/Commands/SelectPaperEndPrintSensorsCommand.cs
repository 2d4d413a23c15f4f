/*
 * Consumes one payload byte after the three-byte code and ignores it.
 */
namespace Dorroza.Ingestion.Printer.Commands;

internal class SelectPaperEndPrintSensorsCommand : ICommand
{
    public byte[] Code { get; } = [0x1B, 0x63, 0x33];

    public byte[] Execute(byte[] data)
    {
        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 1;
    }
}
