/*
 * Consumes one payload byte after the two-byte code and ignores it.
 */
namespace Dorroza.Ingestion.Printer.Commands;

internal class SelectKanjiPrintModeCommand : ICommand
{
    public byte[] Code { get; } = [0x1C, 0x21];

    public byte[] Execute(byte[] data)
    {
        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 1;
    }
}
