/*
 * Consumes the five-byte code and two payload bytes, then does nothing and sends no reply.
 */
namespace Dorroza.Ingestion.Printer.Commands;

internal class GS40JCommand : ICommand
{
    public byte[] Code { get; } = [0x1D, 0x28, 0x4A, 0x02, 0x00];

    public byte[] Execute(byte[] data)
    {
        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 2;
    }
}
