using System;
using System.Collections.Generic;

namespace Dorroza.Ordering.State;

/// <summary>
/// An order of a party. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IOrder
{
    decimal Balance { get; }

    bool CanSend { get; }

    DateTimeOffset CreatedTime { get; }

    Guid DestinationId { get; }

    IReadOnlyList<IOrderDiscount> Discounts { get; }

    IReadOnlyList<IOrderEntry> Entries { get; }

    IReadOnlyList<IOrderGiftCard> GiftCards { get; }

    Guid Id { get; }

    bool IsClosed { get; }

    bool IsRefund { get; }

    bool IsTaxExempt { get; }

    IReadOnlyList<IOrderItem> Items { get; }

    string Name { get; }

    int Ordinal { get; }

    Guid PartyId { get; }

    IReadOnlyList<IPayment> Payments { get; }

    int SendCount { get; }

    decimal Subtotal { get; }

    IReadOnlyList<IOrderSurcharge> Surcharges { get; }

    decimal Tax { get; }

    string TaxExemptId { get; }

    decimal Total { get; }

    event EventHandler<OrderChangedEventArgs> OrderChanged;

    IOrderItem GetItem(Guid id);

    List<Guid> GetItemIds(bool includeModifiers, bool includeZeroPricedItems = true);

    IOrderItem? GetMostRecentUnsentItem();

    IPayment? GetPayment(Guid id);

    IOrderSurcharge? GetSurcharge(Guid id);
}
