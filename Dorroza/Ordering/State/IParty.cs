using System;
using System.Collections.Generic;

namespace Dorroza.Ordering.State;

/// <summary>
/// A party (guests at tables, a tab or a queue) and its orders. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IParty
{
    DateTimeOffset CreatedTime { get; }

    Guid Id { get; }

    bool IsClosed { get; }

    string Name { get; }

    IReadOnlyList<IOrder> Orders { get; }

    Guid OwningDeviceId { get; }

    IReadOnlyList<Guid> TableIds { get; }

    event EventHandler<PartyChangedEventArgs>? PartyChanged;

    IOrder? GetOrder(Guid id);
}
