namespace Dorroza.Settings.Site;

/// <summary>
/// Thresholds, ButtonConfig and PrintConfig are optional; null leaves them unset.
/// </summary>
public class Destination : NamedSetting
{
    /// <summary>
    /// The destination's id, as the point of sale's ordering names it; this version's settings
    /// name a destination by its number.
    /// </summary>
    public Guid Id { get; set; }

    public bool OrderTimerVisible { get; set; }

    public int? OverdueThreshold { get; set; }

    public int? WarningThreshold { get; set; }

    public int? ButtonConfig { get; set; }

    public int? PrintConfig { get; set; }
}
