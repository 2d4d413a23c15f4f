/*
 * Named print template holding its Body text.
 */
namespace Dorroza.Settings.Site;

public class PrintTemplate : NamedSetting
{
    public string Body { get; set; }
}
