/*
 * Command named OrderCancel whose only data is the inherited order Guid.
 */
namespace Dorroza.State.Commands;

public class OrderCancelCommand : OrderCommand
{
}
