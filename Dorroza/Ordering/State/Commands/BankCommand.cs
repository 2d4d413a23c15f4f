/*
 * Base for commands that target a bank; OrderingEventProcessor checks ownership through BankId.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

public class BankCommand : IOrderingCommand
{
    public Guid BankId { get; set; }
}
