/*
 * Display modes numbered 1 to 3; default 0 matches no member.
 */
namespace Dorroza.Settings.Site;

public enum DisplayMode
{
    Light = 1,
    Dark = 2,
    System = 3
}
