/*
 * MakeItemRelease command with AutoStartItem and Manual flags, both false unless set.
 */
namespace Dorroza.State.Commands;


public class MakeItemReleaseCommand : MakeItemCommand
{
    public bool AutoStartItem { get; set; }

    public bool Manual { get; set; }
}
