namespace Dorroza.Ingestion.Printer.Commands;

/// <summary>
/// ESC ( fn pL pH d1...dk: the ESC ( functions (beeper and the like) are recognised only so their
/// bytes are consumed; they have no effect on the document. k is pL + pH * 256.
/// </summary>
internal class Escape40sCommand : ICommand
{
    public byte[] Code { get; } = [0x1B, 0x28];

    public byte[] Execute(byte[] data)
    {
        return [];
    }

    /// <summary>
    /// Until pL and pH have arrived, only fn, pL and pH are asked for.
    /// </summary>
    public int GetPayloadLength(byte[] data)
    {
        return data.Length < 5 ? 3 : 3 + data[3] + data[4] * 256;
    }
}
