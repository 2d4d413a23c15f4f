using Dorroza.Ordering.State.Commands;

namespace Dorroza.Ordering.State.Handlers;

/// <summary>
/// A handler of commands on one order. Declared from its callers: nothing of this program calls it.
/// </summary>
internal interface IOrderCommandHandler
{
    Type CommandType { get; }

    void HandleCommand(OrderCommand command, Order order);
}
