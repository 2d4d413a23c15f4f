using System;
using System.Collections.Generic;

namespace Dorroza.Ordering.State;

/// <summary>
/// An item ordered on an order. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IOrderItem : IItemWithModifiers
{
    bool CanSend { get; }

    Guid? CourseId { get; }

    Guid DestinationId { get; }

    IReadOnlyList<IOrderEntryDiscount> Discounts { get; }

    bool IsHeld { get; }

    bool IsSent { get; }

    bool IsSplit { get; }

    bool IsVoided { get; }

    string Message { get; }

    byte? Seat { get; }

    byte? SplitCount { get; }

    Guid? SplitItemId { get; }
}
