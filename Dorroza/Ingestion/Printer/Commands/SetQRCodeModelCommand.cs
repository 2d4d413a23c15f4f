namespace Dorroza.Ingestion.Printer.Commands;

/// <summary>
/// Consumed only, with two payload bytes.
/// </summary>
internal class SetQRCodeModelCommand : ICommand
{
    public byte[] Code { get; } = [0x1D, 0x28, 0x6B,
                                   0x04, 0x00, 0x31, (byte)'A'];

    public byte[] Execute(byte[] data)
    {
        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 2;
    }
}
