namespace Dorroza.Ordering.State;

/// <summary>
/// The ordering state as the command handlers change it. Declared from its callers: nothing of this program calls it.
/// </summary>
internal interface IWritableOrderingState
{
    void AddBank(Bank bank);

    void AddForciblyOwnedBank(Guid bankId);

    void AddForciblyOwnedParty(Guid partyId);

    void AddOrder(Order order);

    void AddParty(Party party);

    void AddTill(Till till);
}
