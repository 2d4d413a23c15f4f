using Dorroza.Plugins.Scanning;

namespace Dorroza.Shell.Services.Scanner;

/// <summary>
/// The barcode scanner. Declared from its callers: the members they call.
/// </summary>
public interface IScannerService
{
    event EventHandler<ScannerDataReceivedEventArgs> DataReceived;
}
