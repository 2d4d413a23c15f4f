using Dorroza.Ordering.State.Commands;

namespace Dorroza.Ordering.State.Handlers;

/// <summary>
/// A handler of commands on several orders. Declared from its callers: nothing of this program calls it.
/// </summary>
internal interface IOrdersCommandHandler
{
    Type CommandType { get; }

    void HandleCommand(OrdersCommand command, IDictionary<Guid, Order> orders, IOrderingState state);
}
