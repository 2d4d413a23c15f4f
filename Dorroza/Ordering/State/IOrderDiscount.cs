using System;
using System.Collections.Generic;

namespace Dorroza.Ordering.State;

/// <summary>
/// A discount on an order. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IOrderDiscount
{
    decimal? Amount { get; }

    string Code { get; }

    DateTimeOffset CreatedTime { get; }

    Guid DiscountId { get; }

    Guid Id { get; }

    bool IsDeleted { get; }

    string Name { get; }

    IReadOnlyList<Guid> OrderItemIds { get; }

    IReadOnlyList<Guid> RequiredOrderItemIds { get; }
}
