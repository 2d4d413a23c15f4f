/*
 * Moves one party onto the listed tables; the list starts null.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

[Validator(typeof(MovePartyCommandValidator))]
public class MovePartyCommand : PartyCommand
{
    public List<Guid> TableIds { get; set; }
}
