/*
 * Consumes eight payload bytes after the two-byte code and ignores them.
 */
namespace Dorroza.Ingestion.Printer.Commands;

internal class SetPrintAreaCommand : ICommand
{
    public byte[] Code { get; } = [0x1B, 0x57];

    public byte[] Execute(byte[] data)
    {
        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 8;
    }
}
