/*
 * Command named ExpoItemStart that carries only the inherited order, expo order, station and item.
 */
namespace Dorroza.State.Commands;


public class ExpoItemStartCommand : ExpoItemCommand
{
}
