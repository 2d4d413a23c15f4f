/*
 * Carries a make-item state id and a station setting number, with attributes tagging the kind of
 * record each value refers to.
 */
using System.ComponentModel.DataAnnotations;
using Dorroza.Settings.DataAnnotations;
using Dorroza.State.Services.DataAnnotations;

namespace Dorroza.State.Services;

public class AcknowledgeRejectedMakeItem
{
    [State(Type = "MakeItem")]
    public Guid Item { get; set; }
    [SettingAttribute]
    public int Station { get; set; }
}
