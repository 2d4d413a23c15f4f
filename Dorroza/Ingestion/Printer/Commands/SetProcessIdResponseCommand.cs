/*
 * Echoes four request bytes back as a reply.
 */
namespace Dorroza.Ingestion.Printer.Commands;

internal class SetProcessIdResponseCommand : ICommand
{
    public byte[] Code { get; } = [0x1D, 0x28, 0x48,
                                   0x06, 0x00, 0x30, (byte)'0'];

    public byte[] Execute(byte[] data)
    {
        // These are the four bytes after the seven-byte code. They are returned between a fixed
        // two-byte header and a trailing zero, seven bytes in all.
        byte m1 = data[7];
        byte m2 = data[8];
        byte mX = data[9];
        byte t = data[10];

        return [
            (byte)'7',
            (byte)'"', m1, m2, mX, t, 0x00
        ];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 4;
    }
}
