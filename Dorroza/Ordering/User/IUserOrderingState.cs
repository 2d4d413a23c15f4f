using Dorroza.Ordering.State;

namespace Dorroza.Ordering.User;

/// <summary>
/// The party and order the user works on. Declared from its callers: the members they call.
/// </summary>
public interface IUserOrderingState
{
    IOrder? CurrentOrder { get; }
    IParty? CurrentParty { get; }
    IOrder? LastOrder { get; }
    event EventHandler<CurrentOrderChangedEventArgs> CurrentOrderChanged;
    event EventHandler<CurrentPartyChangedEventArgs> CurrentPartyChanged;
}
