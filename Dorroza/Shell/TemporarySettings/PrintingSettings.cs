namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// Printing settings. Declared from its callers: the properties they use.
/// </summary>
public class PrintingSettings
{
    public string PrintChitsScript { get; set; } = string.Empty;
    public string PrintOrderScript { get; set; } = string.Empty;
}
