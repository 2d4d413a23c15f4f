/*
 * ExpoOrderRelease command with Manual and ExpoOnlyItemsOnly flags, both false unless set.
 */
namespace Dorroza.State.Commands;

public class ExpoOrderReleaseCommand : ExpoOrderCommand
{
    public bool Manual { get; set; }

    public bool ExpoOnlyItemsOnly { get; set; }
}
