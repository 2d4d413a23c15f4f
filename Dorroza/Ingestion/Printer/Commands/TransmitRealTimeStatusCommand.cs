/*
 * Answers a status request chosen by n with a one-byte status.
 */
namespace Dorroza.Ingestion.Printer.Commands;

internal class TransmitRealTimeStatusCommand : ICommand
{
    public byte[] Code { get; } = [0x10, 0x04];

    public byte[] Execute(byte[] data)
    {
        var n = data[2];

        // n = 1 or 0x12 replies 0x16, n = 2 to 4 replies 0x12, and any other n gets no reply.
        if (n == 1 || n == 0x12)
        {
            return [0x16];
        }
        else if (n == 2 || n == 3 || n == 4)
        {
            return [0x12];
        }

        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        // Until n has arrived, only n itself is asked for.
        if (data.Length < 3)
        {
            return 1;
        }

        var n = data[2];
        // n = 1 to 4 takes one payload byte, and any other n takes two; for example, n = 0x12
        // consumes one extra byte.
        if (n >= 1 && n <= 4)
        {
            return 1;
        }

        return 2;
    }
}
