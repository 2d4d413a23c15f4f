/*
 * Named priority with a rank, late and target thresholds, and an optional early threshold.
 */
namespace Dorroza.Settings.Site;

public class Priority : NamedSetting
{
    public int LateThreshold { get; set; }

    public int Rank { get; set; }

    public int TargetThreshold { get; set; }

    public int? EarlyThreshold { get; set; }
}
