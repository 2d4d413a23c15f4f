/*
 * Consumes the two-byte code with no payload and ignores it, with no reply.
 */
namespace Dorroza.Ingestion.Printer.Commands;

internal class SelectDefaultLineSpacingCommand : ICommand
{
    public byte[] Code { get; } = [0x1B, 0x32];

    public byte[] Execute(byte[] data)
    {
        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 0;
    }
}
