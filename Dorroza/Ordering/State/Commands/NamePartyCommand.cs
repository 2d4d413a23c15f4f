/*
 * Carries a new, possibly null, name for one party.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

[Validator(typeof(NamePartyCommandValidator))]
public class NamePartyCommand : PartyCommand
{
    public string? Name { get; set; }
}
