/*
 * Names an expo order by state id, with its order state id and a station setting. ReleaseExpoOrder
 * extends it.
 */
using Dorroza.Settings.DataAnnotations;
using Dorroza.State.Services.DataAnnotations;

namespace Dorroza.State.Services;

public class ExpoOrder
{
    [State(Type = "ExpoOrder")]
    public Guid Id { get; set; }
    [State]
    public Guid Order { get; set; }
    [SettingAttribute]
    public int Station { get; set; }
}
