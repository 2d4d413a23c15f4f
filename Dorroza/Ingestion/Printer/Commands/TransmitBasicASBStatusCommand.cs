/*
 * Answers the four-byte request with a fixed four-byte status and consumes no further bytes.
 */
namespace Dorroza.Ingestion.Printer.Commands;

internal class TransmitBasicASBStatusCommand : ICommand
{
    public byte[] Code { get; } = [0x10, 0x14, 0x07, 0x01];

    public byte[] Execute(byte[] data)
    {
        return [0x14, 0x00, 0x00, 0x0F];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 0;
    }
}
