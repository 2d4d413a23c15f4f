/*
 * Command named OrderReady whose only data is the inherited order Guid.
 */
namespace Dorroza.State.Commands;


public class OrderReadyCommand : OrderCommand
{
}
