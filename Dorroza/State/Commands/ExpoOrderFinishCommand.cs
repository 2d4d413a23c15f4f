/*
 * Command named ExpoOrderFinish with only the inherited order, expo order and station fields.
 */
namespace Dorroza.State.Commands;

public class ExpoOrderFinishCommand : ExpoOrderCommand
{
}
