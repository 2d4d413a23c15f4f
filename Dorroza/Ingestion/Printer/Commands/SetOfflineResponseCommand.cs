/*
 * Matches a seven-byte code, consumes one more byte and ignores it.
 */
namespace Dorroza.Ingestion.Printer.Commands;

internal class SetOfflineResponseCommand : ICommand
{
    public byte[] Code { get; } = [0x1D, 0x28, 0x48,
                                   0x03, 0x00, 0x31, (byte)'0'];

    public byte[] Execute(byte[] data)
    {
        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 1;
    }
}
