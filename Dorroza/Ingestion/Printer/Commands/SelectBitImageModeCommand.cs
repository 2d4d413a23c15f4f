/*
 * Skips a bit image by working out how many bytes follow the code, and ignores the image itself.
 */
namespace Dorroza.Ingestion.Printer.Commands;

internal class SelectBitImageModeCommand : ICommand
{
    public byte[] Code { get; } = [0x1B, 0x2A];

    public byte[] Execute(byte[] data)
    {
        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        // Until mode, nL and nH have all arrived, only those three bytes are asked for.
        if (data.Length < 5)
        {
            return 3;
        }

        byte mode = data[2];
        byte nl = data[3];
        byte nh = data[4];

        int payloadLength;
        // Modes 0 and 1 take one byte per column and other modes take three; mode 33 with nL 10
        // and nH 0 gives 30 image bytes, so 33 in all.
        if (mode == 0x00 || mode == 0x01)
        {
            payloadLength = nl + nh * 256;
        }
        else
        {
            payloadLength = (nl + (nh * 256)) * 3;
        }

        return 3 + payloadLength;
    }
}
