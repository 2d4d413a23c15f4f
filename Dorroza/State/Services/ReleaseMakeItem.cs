/*
 * Holds the station and make-item ids for a release, with flags to auto-start the item and to mark
 * the release as manual.
 */
using Dorroza.Settings.DataAnnotations;
using Dorroza.State.Services.DataAnnotations;

namespace Dorroza.State.Services;

public class ReleaseMakeItem
{
    [SettingAttribute]
    public int Station { get; set; }
    [State(Type = "MakeItem")]
    public Guid Item { get; set; }
    public bool AutoStartItem { get; set; }
    public bool Manual { get; set; }
}
