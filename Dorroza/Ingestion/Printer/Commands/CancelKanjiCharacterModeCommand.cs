namespace Dorroza.Ingestion.Printer.Commands;

/// <summary>
/// FS .: recognised only so its bytes are consumed; it has no effect on the document.
/// </summary>
internal class CancelKanjiCharacterModeCommand : ICommand
{
    public byte[] Code { get; } = [0x1C, 0x2E];

    public byte[] Execute(byte[] data)
    {
        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 0;
    }
}
