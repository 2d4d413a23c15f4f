/*
 * Consumes one spacing byte and ignores it, with no reply.
 */
namespace Dorroza.Ingestion.Printer.Commands;

internal class SetLineSpacingCommand : ICommand
{
    public byte[] Code { get; } = [0x1B, 0x33];

    public byte[] Execute(byte[] data)
    {
        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 1;
    }
}
