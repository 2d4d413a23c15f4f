namespace Dorroza.Plugins.Scanning;

/// <summary>
/// The data a scanner read. Declared from its callers: the members they use.
/// </summary>
public class ScannerDataReceivedEventArgs : EventArgs
{
    public string Data { get; }
    public ScannerDataReceivedEventArgs(string data) => Data = data;
}
