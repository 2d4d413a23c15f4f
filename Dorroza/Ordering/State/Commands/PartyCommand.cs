/*
 * Base for commands on one party; OrderingEventProcessor checks ownership through PartyId.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

public abstract class PartyCommand : IOrderingCommand
{
    public Guid PartyId { get; set; }
}
