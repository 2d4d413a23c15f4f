using System;
using System.Collections.Generic;

namespace Dorroza.Ordering.State;

/// <summary>
/// The ordering state: parties, orders, tables, tills, banks, cash drawers and items. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IOrderingState
{
    IReadOnlyList<IOrder> Orders { get; }

    IBank? GetBank(Guid bankId);

    ICashDrawer? GetCashDrawer(Guid cashDrawerId);

    IEmployee? GetEmployee(Guid employeeId);

    IItem? GetItem(Guid itemId);

    IParty? GetOldestNotClosedPartyInQueue(Guid queueId);

    IOrder? GetOrder(Guid orderId);

    IParty? GetParty(Guid partyId);

    IQueue? GetQueue(Guid queueId);

    ITable? GetTable(Guid tableId);

    ITill? GetTill(Guid tillId);

    bool WasBankForciblyOwned(Guid bankId);

    bool WasPartyForciblyOwned(Guid partyId);
}
