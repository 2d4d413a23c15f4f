using System;

namespace Dorroza.Ordering.State;

/// <summary>
/// An entry of an order: an item, a modifier or a gift card. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IOrderEntry
{
    string Description { get; }

    Guid Id { get; }

    bool IsDeleted { get; }

    Guid ItemId { get; }

    decimal Price { get; }

    int Quantity { get; }

    OrderEntryType Type { get; }

    decimal GetTaxablePrice();
}
