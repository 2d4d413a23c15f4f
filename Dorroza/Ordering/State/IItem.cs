using System;

namespace Dorroza.Ordering.State;

/// <summary>
/// An item's availability and sold count. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IItem
{
    Guid ItemId { get; }

    int? QuantityAvailable { get; }

    int? QuantityRemaining { get; }

    int QuantitySold { get; }

    bool Unavailable { get; }

    event EventHandler<ItemChangedEventArgs>? ItemChanged;
}
