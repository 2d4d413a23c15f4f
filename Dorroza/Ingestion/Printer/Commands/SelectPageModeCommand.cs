/*
 * Accepts the two-byte code with no payload, ignores it and replies nothing.
 */
namespace Dorroza.Ingestion.Printer.Commands;

internal class SelectPageModeCommand : ICommand
{
    public byte[] Code { get; } = [0x1B, 0x4C];

    public byte[] Execute(byte[] data)
    {
        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 0;
    }
}
