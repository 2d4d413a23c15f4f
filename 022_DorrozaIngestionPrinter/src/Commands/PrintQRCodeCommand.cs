namespace Dorroza.Ingestion.Printer.Commands;

/// <summary>
/// Ignored; only one payload byte is skipped.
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
        return 1;
    }
}
