/*
 * Identifies an expo item by its state id, together with the expo order and order state ids and a
 * station setting. ExpoItemReject extends it.
 */
using Dorroza.Settings.DataAnnotations;
using Dorroza.State.Services.DataAnnotations;

namespace Dorroza.State.Services;

public class ExpoItem
{
    [State]
    public Guid ExpoOrder { get; set; }
    [State(Type = "ExpoItem")]
    public Guid Item { get; set; }
    [State]
    public Guid Order { get; set; }
    [SettingAttribute]
    public int Station { get; set; }
}
