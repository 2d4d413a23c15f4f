namespace Dorroza.Settings.Site;

/// <summary>
/// Thresholds, ButtonConfig and PrintConfig are optional; null leaves them unset.
/// </summary>
public class Destination : NamedSetting
{
    public bool OrderTimerVisible { get; set; }

    public int? OverdueThreshold { get; set; }

    public int? WarningThreshold { get; set; }

    public int? ButtonConfig { get; set; }

    public int? PrintConfig { get; set; }
}
