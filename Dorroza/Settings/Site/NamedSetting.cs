/*
 * Adds a Name string to Setting; every record class in the converter's table except SystemSettings
 * derives from it.
 */
namespace Dorroza.Settings.Site;

public abstract class NamedSetting : Setting
{
    public string Name { get; set; }
}
