/*
 * Eight make-station modes numbered 0 to 7, with Normal as the zero default.
 */
namespace Dorroza.Settings.Site;

public enum MakeStationMode
{
    Normal = 0,
    StartOnly = 1,
    FinishOnly = 2,
    ActiveList = 3,
    Prep = 4,
    ManualMake = 5,
    AutomaticMake = 6,
    MultipleConfigurable = 7
}
