using Dorroza.Ordering.State;

namespace Dorroza.Ordering.User;

/// <summary>
/// Sets the party and order the user works on and finds the user's bank. Declared from its callers: the members they call.
/// </summary>
public interface IUserOrderingService
{
    Task<IBank?> GetBankAsync(IEmployee employee);
    Task SetCurrentOrderAsync(Guid? orderId);
    Task SetCurrentPartyAsync(Guid? partyId);
}
