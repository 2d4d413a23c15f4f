namespace Dorroza.Ingestion.Printer.Commands;

/// <summary>
/// Ignored; the length-prefixed payload is skipped.
/// </summary>
internal class PrintQRCodeCommand : ICommand
{
    public byte[] Code { get; } = [0x1D, 0x28, 0x6B];

    public byte[] Execute(byte[] data)
    {
        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        // data starts at the code, so pL and pH are at indexes 3 and 4. Until they have
        // arrived, only they are asked for.
        if (data.Length < 5)
        {
            return 2;
        }

        return 2 + data[3] + (data[4] << 8);
    }
}
