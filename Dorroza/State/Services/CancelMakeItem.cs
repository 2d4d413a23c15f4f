/*
 * Pairs a station setting number with the make-item state id to cancel; attributes tag which
 * record each value refers to.
 */
using System.ComponentModel.DataAnnotations;
using Dorroza.Settings.DataAnnotations;
using Dorroza.State.Services.DataAnnotations;

namespace Dorroza.State.Services;

public class CancelMakeItem
{
    [SettingAttribute]
    public int Station { get; set; }
    [State(Type = "MakeItem")]
    public Guid Item { get; set; }
}
