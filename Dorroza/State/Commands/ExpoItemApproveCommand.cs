/*
 * Order command named ExpoItemApprove, taken from its type, with a FinishMakeItems flag.
 */
namespace Dorroza.State.Commands;

public class ExpoItemApproveCommand : ExpoItemCommand
{
    public bool FinishMakeItems { get; set; }
}
