/*
 * Holds the station to close, a second station setting used for rerouting, and a flag for
 * in-progress items.
 */
using Dorroza.Settings.DataAnnotations;

namespace Dorroza.State.Services;

public class CloseStation
{
    public bool IncludeInProgress { get; set; }
    [SettingAttribute(Type = "Station")]
    public int RerouteStation { get; set; }
    [SettingAttribute]
    public int Station { get; set; }
}
