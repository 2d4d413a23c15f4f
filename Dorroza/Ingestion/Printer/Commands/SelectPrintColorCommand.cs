/*
 * Consumes one payload byte and ignores it, with no reply.
 */
namespace Dorroza.Ingestion.Printer.Commands;

internal class SelectPrintColorCommand : ICommand
{
    public byte[] Code { get; } = [0x1B, 0x72];

    public byte[] Execute(byte[] data)
    {
        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 1;
    }
}
