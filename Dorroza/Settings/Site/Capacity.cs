/*
 * Named capacity setting holding a single integer Value.
 */
namespace Dorroza.Settings.Site;

public class Capacity : NamedSetting
{
    public int Value { get; set; }
}
