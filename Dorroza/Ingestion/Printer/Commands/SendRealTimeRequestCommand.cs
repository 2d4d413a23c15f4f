/*
 * Consumes one payload byte after the two-byte code and ignores it.
 */
namespace Dorroza.Ingestion.Printer.Commands;

internal class SendRealTimeRequestCommand : ICommand
{
    public byte[] Code { get; } = [0x10, 0x05];

    public byte[] Execute(byte[] data)
    {
        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 1;
    }
}
