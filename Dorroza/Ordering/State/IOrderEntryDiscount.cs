using System;

namespace Dorroza.Ordering.State;

/// <summary>
/// A discount's share on one order entry. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IOrderEntryDiscount
{
    decimal Amount { get; }

    Guid DiscountId { get; }

    Guid Id { get; }

    bool IsDeleted { get; }
}
