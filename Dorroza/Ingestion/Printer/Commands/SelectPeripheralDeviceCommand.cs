/*
 * Consumes one payload byte after the two-byte code and ignores it.
 */
namespace Dorroza.Ingestion.Printer.Commands;

internal class SelectPeripheralDeviceCommand : ICommand
{
    public byte[] Code { get; } = [0x1B, 0x3D];

    public byte[] Execute(byte[] data)
    {
        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 1;
    }
}
