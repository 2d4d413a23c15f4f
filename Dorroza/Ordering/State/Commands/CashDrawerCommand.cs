/*
 * Abstract base for ordering commands aimed at one cash drawer by its id.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

public abstract class CashDrawerCommand : IOrderingCommand
{
    public Guid CashDrawerId { get; set; }
}
