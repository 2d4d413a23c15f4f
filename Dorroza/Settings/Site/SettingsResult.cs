/*
 * Holds an array of SettingResult entries, each serialized through SettingResultConverter.
 */
namespace Dorroza.Settings.Site;

public class SettingsResult
{
    public SettingResult[] Types { get; set; }
}
