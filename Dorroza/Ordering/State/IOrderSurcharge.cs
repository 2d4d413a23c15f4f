using System;

namespace Dorroza.Ordering.State;

/// <summary>
/// A surcharge on an order. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IOrderSurcharge
{
    decimal Amount { get; }

    Guid Id { get; }

    bool IsDeleted { get; }

    string Name { get; }
}
