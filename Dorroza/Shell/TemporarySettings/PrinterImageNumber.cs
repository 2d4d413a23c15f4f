namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// An image stored in a printer. Declared from its callers: the members they use.
/// </summary>
public enum PrinterImageNumber
{
    One
}
