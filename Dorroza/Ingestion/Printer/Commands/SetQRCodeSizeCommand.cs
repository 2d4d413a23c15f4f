/*
 * Matches a seven-byte code and consumes one byte, which is ignored.
 */
namespace Dorroza.Ingestion.Printer.Commands;

internal class SetQRCodeSizeCommand : ICommand
{
    public byte[] Code { get; } = [0x1D, 0x28, 0x6B,
                                   0x03, 0x00, 0x31, (byte)'C'];

    public byte[] Execute(byte[] data)
    {
        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 1;
    }
}
