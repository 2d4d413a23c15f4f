/*
 * Base for commands that span several orders; each subclass derives OrderIds from its own details.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

public abstract class OrdersCommand : IOrderingCommand
{
    public abstract IEnumerable<Guid> OrderIds { get; }

    public List<Calculation.OrderCalculatedChanges> CalculatedChanges { get; set; }
}
