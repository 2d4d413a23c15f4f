/*
 * Adds an optional reason setting number to an expo item's identity.
 */
using Dorroza.Settings.DataAnnotations;

namespace Dorroza.State.Services;

public class ExpoItemReject : ExpoItem
{
    [SettingAttribute]
    public int? Reason { get; set; }
}
