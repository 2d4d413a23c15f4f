namespace Dorroza.Plugins.Scanning;

/// <summary>
/// A scanner plugin. Declared from its callers: the members they call.
/// </summary>
public interface IScannerFactory
{
    IScanner? GetScanner();
}
