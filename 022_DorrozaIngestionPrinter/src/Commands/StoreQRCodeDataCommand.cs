namespace Dorroza.Ingestion.Printer.Commands;

/// <summary>
/// Shares its code with PrintQRCodeCommand and also consumes only one byte.
/// </summary>
internal class StoreQRCodeDataCommand : ICommand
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
