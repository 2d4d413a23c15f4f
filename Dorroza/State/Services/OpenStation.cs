/*
 * Pairs a station setting number with a TransferRerouted flag.
 */
using Dorroza.Settings.DataAnnotations;

namespace Dorroza.State.Services;

public class OpenStation
{
    [SettingAttribute]
    public int Station { get; set; }
    public bool TransferRerouted { get; set; }
}
