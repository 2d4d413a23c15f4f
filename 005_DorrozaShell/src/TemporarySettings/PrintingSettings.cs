namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// Printing settings. Declared from its callers: the properties they use.
/// </summary>
public class PrintingSettings
{
}
