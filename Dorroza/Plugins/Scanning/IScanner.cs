namespace Dorroza.Plugins.Scanning;

/// <summary>
/// A barcode scanner a plugin drives. Declared from its callers: the members they call.
/// </summary>
public interface IScanner
{
    event EventHandler<ScannerDataReceivedEventArgs> DataReceived;
    void Initialize(ScannerSettings settings);
}
