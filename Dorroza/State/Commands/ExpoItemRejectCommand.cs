/*
 * ExpoItemReject command; Reason stays null when no reason number is given.
 */
namespace Dorroza.State.Commands;

public class ExpoItemRejectCommand : ExpoItemCommand
{
    public int? Reason { get; set; }
}
