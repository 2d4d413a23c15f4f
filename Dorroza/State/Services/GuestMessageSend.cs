/*
 * Pairs a guest-message setting number with the state id of the order it is for.
 */
using Dorroza.Settings.DataAnnotations;
using Dorroza.State.Services.DataAnnotations;

namespace Dorroza.State.Services;

public class GuestMessageSend
{
    [SettingAttribute]
    public int GuestMessage { get; set; }
    [State]
    public Guid Order { get; set; }
}
