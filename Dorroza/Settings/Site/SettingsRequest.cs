/*
 * Holds an array of SettingRequest entries under Types.
 */
namespace Dorroza.Settings.Site;

public class SettingsRequest
{
    public SettingRequest[] Types { get; set; }
}
