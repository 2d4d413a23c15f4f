namespace Dorroza.Ingestion.Printer.Commands;

/// <summary>
/// GS a n: enables or disables automatic status back. When enabled, the status is sent at once,
/// the same fixed block that TransmitBasicASBStatusCommand answers with.
/// </summary>
internal class AutomaticStatusBackCommand : ICommand
{
    public byte[] Code { get; } = [0x1D, 0x61];

    public byte[] Execute(byte[] data)
    {
        return data[2] == 0 ? [] : [0x14, 0x00, 0x00, 0x0F];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 1;
    }
}
