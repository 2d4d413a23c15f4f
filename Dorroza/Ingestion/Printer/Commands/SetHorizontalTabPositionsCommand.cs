/*
 * Ignores tab positions but measures how many bytes they take.
 */
namespace Dorroza.Ingestion.Printer.Commands;

internal class SetHorizontalTabPositionsCommand : ICommand
{
    public byte[] Code { get; } = [0x1B, 0x44];

    public byte[] Execute(byte[] data)
    {
        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        // Counts from index 2 through the first 0x00 terminator inclusive, so positions 8, 16, 0
        // give 3. With no terminator yet, it asks for one byte more than has arrived.
        int i = 2;

        while (i < data.Length)
        {
            if (data[i] == 0x00)
            {
                return (i - 2) + 1;
            }

            i++;
        }

        return (i - 2) + 1;
    }
}
