/*
 * Print trigger points None (0, the default), Start, Finish and Release.
 */
namespace Dorroza.Settings.Site;

public enum PrintTrigger
{
    None = 0,
    Start = 1,
    Finish = 2,
    Release = 3
}
