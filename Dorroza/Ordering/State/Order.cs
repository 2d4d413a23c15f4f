/*
 * Holds the in-memory state of one order: its entries, discounts, surcharges, payments, send and
 * close status, and totals that are supplied from outside. Items and gift cards share the _entries
 * list, and _entryLookup indexes the same objects by Id, so every add and delete method updates
 * both together. None of the mutators raise OrderChanged; ReportChange does that separately when
 * it is called. Clone builds a deep copy whose lookup points at the cloned entries. Sending stamps
 * the unsent items and then records the send time and count on the order.
 */
namespace Dorroza.Ordering.State;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorroza.State;

internal class Order : IOrder
{
    private Guid _areaId;

    private decimal _balance;

    private Guid? _closedByEmployeeId;

    private DateTimeOffset? _closeTime;

    private readonly Guid? _createdByEmployeeId;

    private readonly DateTimeOffset _createdTime;

    private Guid _destinationId;

    private readonly List<OrderDiscount> _discounts;

    private readonly Guid _id;

    private bool _isClosed;

    private bool _isRefund;

    private bool _isReopened;

    private bool _isTaxExempt;

    /// <summary>
    /// Indexes the same objects as _entries by entry Id, so GetItem and GetGiftCard avoid a list
    /// scan. Every add, delete and clone must keep the two collections in step.
    /// </summary>
    private readonly Dictionary<Guid, OrderEntry> _entryLookup;

    private readonly List<OrderEntry> _entries;

    private DateTimeOffset? _lastSendTime;

    private string _name;

    private readonly int _ordinal;

    private readonly Guid _partyId;

    private readonly List<Payment> _payments;

    private byte _printCount;

    private readonly List<OrderSurcharge> _surcharges;

    private Guid? _refundReasonId;

    private int _sendCount;

    private decimal _subtotal;

    private decimal _tax;

    private string _taxExemptId;

    private decimal _total;

    public Guid AreaId => this._areaId;

    public decimal Balance => this._balance;

    internal Guid? ClosedByEmployeeId => this._closedByEmployeeId;

    internal DateTimeOffset? CloseTime => this._closeTime;

    internal Guid? CreatedByEmployeeId => this._createdByEmployeeId;

    public DateTimeOffset CreatedTime => this._createdTime;

    public Guid DestinationId => this._destinationId;

    public IReadOnlyList<OrderDiscount> Discounts => this._discounts;

    /// <summary>
    /// True only while the order is open and at least one item is neither voided nor sent. Gift
    /// cards never count, because Items keeps only OrderItem entries.
    /// </summary>
    public bool CanSend
    {
        get
        {
            if (this.IsClosed)
                return false;

            foreach (OrderItem i in this.Items)
                if (!i.IsVoided && !i.IsSent)
                    return true;

            return false;
        }
    }
    public IReadOnlyList<OrderEntry> Entries => this._entries;

    /// <summary>
    /// Builds a new list on each access by filtering _entries, so callers get a snapshot that later
    /// adds and deletes do not change.
    /// </summary>
    internal IReadOnlyList<OrderGiftCard> GiftCards => this._entries.OfType<OrderGiftCard>().ToList();

    public Guid Id => this._id;

    public bool IsClosed => this._isClosed;

    public bool IsRefund => this._isRefund;

    internal bool IsReopened => this._isReopened;

    public bool IsTaxExempt => this._isTaxExempt;

    /// <summary>
    /// Like GiftCards, this builds a fresh filtered list on every call, so each loop over it in
    /// this class pays that cost again.
    /// </summary>
    internal IReadOnlyList<OrderItem> Items => this._entries.OfType<OrderItem>().ToList();

    internal DateTimeOffset? LastSendTime => this._lastSendTime;

    public string Name => this._name;

    public int Ordinal => this._ordinal;

    public Guid PartyId => this._partyId;

    public IReadOnlyList<Payment> Payments => this._payments;

    internal byte PrintCount => this._printCount;

    internal Guid? RefundReasonId => this._refundReasonId;

    public int SendCount => this._sendCount;

    public decimal Subtotal => this._subtotal;

    internal IReadOnlyList<OrderSurcharge> Surcharges => this._surcharges;

    public decimal Tax => this._tax;

    public string TaxExemptId => this._taxExemptId;

    public decimal Total => this._total;
    /// <summary>
    /// ReportChange raises this from a thread-pool task, so handlers run asynchronously and may
    /// overlap with further changes to the order.
    /// </summary>
    public event EventHandler<OrderChangedEventArgs> OrderChanged;

    /// <summary>
    /// Starts an open order with empty collections and zero totals; close, send, refund and
    /// tax-exempt state begin at their defaults.
    /// </summary>
    internal Order(Guid id, Guid partyId, int ordinal, string name, Guid destinationId,
                   DateTimeOffset createdTime, Guid? createdByEmployeeId, Guid areaId)
    {
        this._areaId = areaId;
        this._createdByEmployeeId = createdByEmployeeId;
        this._createdTime = createdTime;
        this._destinationId = destinationId;
        this._discounts = new List<OrderDiscount>();
        this._entryLookup = new();
        this._entries = new();
        this._id = id;
        this._name = name;
        this._ordinal = ordinal;
        this._partyId = partyId;
        this._payments = new();
        this._surcharges = new();
    }

    // Copy constructor for cloning
    private Order(Order source)
    {
        this._areaId = source._areaId;
        this._balance = source._balance;
        this._closedByEmployeeId = source._closedByEmployeeId;
        this._closeTime = source._closeTime;
        this._createdByEmployeeId = source._createdByEmployeeId;
        this._createdTime = source._createdTime;
        this._destinationId = source._destinationId;
        this._discounts = new(source._discounts.Count);
        foreach(OrderDiscount discount in source._discounts)
            this._discounts.Add(discount.Clone());
        this._id = source._id;
        this._isClosed = source._isClosed;
        this._isRefund = source._isRefund;
        this._isReopened = source._isReopened;
        this._isTaxExempt = source._isTaxExempt;
        // The lookup is rebuilt from the cloned entries rather than copied, so it maps each Id to
        // the clone and not to the source's entry.
        this._entryLookup = new(source._entryLookup.Count);
        this._entries = new(source._entries.Count);
        foreach(OrderEntry entry in source._entries)
        {
            OrderEntry newEntry = entry.CloneEntry();
            this._entries.Add(newEntry);
            this._entryLookup.Add(newEntry.Id, newEntry);
        }
        this._lastSendTime = source._lastSendTime;
        this._name = source._name;
        this._ordinal = source._ordinal;
        this._partyId = source._partyId;
        this._payments = new(source._payments.Count);
        foreach(Payment payment in source._payments)
            this._payments.Add(payment.Clone());
        this._printCount = source._printCount;
        this._refundReasonId = source._refundReasonId;
        this._sendCount = source._sendCount;
        this._subtotal = source._subtotal;
        this._surcharges = new(source._surcharges.Count);
        foreach(OrderSurcharge surcharge in source._surcharges)
            this._surcharges.Add(surcharge.Clone());
        this._tax = source._tax;
        this._taxExemptId = source._taxExemptId;
        this._total = source._total;
    }

    internal void AddItem(OrderItem item)
    {
        this._entries.Add(item);
        // Dictionary.Add throws ArgumentException when an entry with the same Id is already
        // present.
        this._entryLookup.Add(item.Id, item);
    }

    internal void AddDiscount(OrderDiscount discount)
    {
        this._discounts.Add(discount);
    }
    internal void AddGiftCard(OrderGiftCard giftCard)
    {
        this._entries.Add(giftCard);
        this._entryLookup.Add(giftCard.Id, giftCard);
    }
    internal void AddPayment(Payment payment)
    {
        this._payments.Add(payment);
    }
    internal void AddSurcharge(OrderSurcharge surcharge)
    {
        this._surcharges.Add(surcharge);
    }
    internal Order Clone()
    {
        return new(this);
    }
    internal void Close(DateTimeOffset closeTime, Guid? employeeId)
    {
        this._isClosed = true;
        this._closedByEmployeeId = employeeId;
        this._closeTime = closeTime;
    }
    internal void DeleteDiscount(OrderDiscount discount)
    {
        this._discounts.Remove(discount);
    }

    internal void DeleteItem(OrderItem orderItem)
    {
        // Removes the entry from both collections outright, unlike OrderEntry.Delete, which only
        // sets its IsDeleted flag.
        this._entryLookup.Remove(orderItem.Id);
        this._entries.Remove(orderItem);
    }

    internal void DeleteGiftCard(OrderGiftCard giftCard)
    {
        this._entryLookup.Remove(giftCard.Id);
        this._entries.Remove(giftCard);
    }
    internal void DeletePayment(Payment payment)
    {
        this._payments.Remove(payment);
    }
    public IOrderDiscount GetDiscount(Guid id)
    {
        return this._discounts.FirstOrDefault(x => x.Id == id);
    }

    public IOrderItem GetItem(Guid id)
    {
        // TryGetValue leaves entry null for an unknown Id, and the as cast gives null when the Id
        // belongs to a gift card, so both cases return null.
        this._entryLookup.TryGetValue(id, out OrderEntry? entry);
        return entry as IOrderItem;
    }

    public IOrderGiftCard GetGiftCard(Guid id)
    {
        this._entryLookup.TryGetValue(id, out OrderEntry? entry);
        // Mirrors GetItem: the result is null for an unknown Id or for an entry that is an item
        // rather than a gift card.
        return entry as IOrderGiftCard;
    }
    public List<Guid> GetItemIds(bool includeModifiers, bool includeZeroPricedItems = true)
    {
        List<Guid> ids = new();

        // Deleted and voided items are skipped together with their modifiers. When zero-priced
        // items are excluded, an item must have a taxable price above zero, so a negative price is
        // left out too.
        foreach(OrderItem item in this.Items.Where(i => !i.IsDeleted && !i.IsVoided))
        {
            if (includeZeroPricedItems || item.GetTaxablePrice() > 0m)
            {
                ids.Add(item.ItemId);

                // includeModifiers is checked only at this level; once an item qualifies, the
                // whole modifier tree below it is walked.
                if (includeModifiers)
                    ids.AddRange(this.GetItemIds(item.Modifiers, includeZeroPricedItems));
            }
        }

        return ids;
    }
    private List<Guid> GetItemIds(IEnumerable<OrderItemModifier> modifiers, bool includeZeroPricedItems = true)
    {
        List<Guid> ids = new();

        foreach(OrderItemModifier modifier in modifiers)
        {
            // Modifiers use a nonzero test instead, so negative prices are kept. The recursion
            // sits inside this test, so a skipped zero-priced modifier also hides its children.
            // For example, an item priced 5 with a 0-priced modifier that has a 1-priced child
            // yields only the item's ItemId when zero prices are excluded.
            if (includeZeroPricedItems || modifier.Price != 0m)
            {
                ids.Add(modifier.ItemId);

                ids.AddRange(this.GetItemIds(modifier.Modifiers, includeZeroPricedItems));
            }
        }

        return ids;
    }
    public IOrderItem? GetMostRecentUnsentItem()
    {
        // Picks the newest unsent item by OrderedTime. OrderByDescending is stable, so among equal
        // times the item added to the order first wins. Returns null when no such item remains.
        return this.Items.Where(i => !i.IsDeleted && !i.IsVoided && !i.IsSent).OrderByDescending(i => i.OrderedTime).ToArray().FirstOrDefault();
    }

    public IOrderEntry? GetOrderEntry(Guid entryId)
    {
        // Top-level entries are found through the lookup first. Modifiers are not in the lookup,
        // so they need the slower walk through every item's modifier tree below.
        IOrderItem? item = this.GetItem(entryId);
        if (item is not null)
            return item;

        foreach (OrderItem i in this.Items)
            foreach(OrderItemModifier subModifier in i.Modifiers.Traverse(m => m.Modifiers))
                if (subModifier.Id == entryId)
                    return subModifier;

        return null;
    }

    public IOrderItem? GetParentOrderItem(IOrderEntry entry)
    {
        if (entry is null)
            return null;
        // Climbs from a modifier through ParentEntryId, one level per recursive call, until it
        // reaches an order item. If a parent Id cannot be found, GetOrderEntry returns null and so
        // does this method. Gift cards and other types also give null.
        if (entry.Type == OrderEntryType.OrderItem)
            return entry as OrderItem;
        else if (entry.Type == OrderEntryType.Modifier)
        {
            OrderItemModifier modifier = (OrderItemModifier)entry;
            var parentEntry = this.GetOrderEntry(modifier.ParentEntryId);
            return this.GetParentOrderItem(parentEntry);
        }
        else
            return null;
    }

    public IPayment? GetPayment(Guid id)
    {
        return this._payments.FirstOrDefault(x => x.Id == id);
    }

    public IOrderSurcharge? GetSurcharge(Guid id)
    {
        return this._surcharges.FirstOrDefault(x => x.Id == id);
    }
    internal void IncrementPrintCount()
    {
        // The count is a byte, so in an unchecked context it wraps from 255 back to 0.
        this._printCount++;
    }
    internal void MakeRefund(Guid refundReasonId)
    {
        this._isRefund = true;
        this._refundReasonId = refundReasonId;

        // Every item is flagged, including deleted and voided ones, because Items does not filter
        // on those.
        foreach(OrderItem item in this.Items)
            item.MakeRefund();
    }
    internal void ReportChange(OrderChangedType type)
    {
        OrderChangedEventArgs args = new(this, type);
        // The handler runs on the thread pool and the task is not awaited, so this returns at once
        // and any handler exception stays on that task.
        Task.Run(() => this.OrderChanged?.Invoke(this, args));
    }

    internal void Reopen()
    {
        this._isClosed = false;
        // The earlier close time and closing employee are kept; only the closed flag is cleared.
        this._isReopened = true;
    }

    internal void Send(DateTimeOffset sendTime)
    {
        // Sends every item that reports CanSend to the order's current destination. The
        // non-nullable DestinationId always converts to a Guid? that has a value.
        var itemsToSend = this.Items.Where(i => i.CanSend);
        this.Send(itemsToSend, this.DestinationId, sendTime);
    }

    internal void Send(IEnumerable<OrderItem> itemsToSend, Guid? destinationId, DateTimeOffset sendTime)
    {
        foreach (OrderItem item in itemsToSend)
            if (!item.SentTime.HasValue)
                item.Send(sendTime, destinationId);

        // A destination given here becomes the order's destination for later sends; null leaves it
        // unchanged.
        if (destinationId.HasValue &&
            destinationId != this._destinationId)
            this._destinationId = destinationId.Value;

        // The send time and count advance even when no item was actually sent.
        this._lastSendTime = sendTime;
        this._sendCount++;
    }

    internal void UpdateDestination(Guid destinationId)
    {
        this._destinationId = destinationId;
        // Only pending items follow the new destination; sent, deleted and voided items keep the
        // one they had.
        foreach (OrderItem? item in this.Items)
            if (!item.IsSent && !item.IsDeleted && !item.IsVoided)
                item.UpdateDestination(destinationId);
    }
    internal void UpdateName(string name)
    {
        this._name = name;
    }

    internal void UpdateTaxExempt(bool taxExempt, string taxExemptId)
    {
        this._isTaxExempt = taxExempt;
        this._taxExemptId = taxExemptId;
    }
    /// <summary>
    /// Stores totals computed elsewhere exactly as given; nothing here checks them against the
    /// entries, discounts or payments.
    /// </summary>
    internal void UpdateTotals(decimal subtotal, decimal tax, decimal total, decimal balance)
    {
        this._balance = balance;
        this._subtotal = subtotal;
        this._tax = tax;
        this._total = total;
    }

    /// <summary>
    /// The explicit IOrder members return the same collections typed as interfaces, relying on
    /// IReadOnlyList covariance. Items and GiftCards still build fresh lists on each access.
    /// </summary>
    IReadOnlyList<IOrderDiscount> IOrder.Discounts => this.Discounts;

    IReadOnlyList<IOrderEntry> IOrder.Entries => this._entries;

    IReadOnlyList<IOrderGiftCard> IOrder.GiftCards => this.GiftCards;

    IReadOnlyList<IOrderItem> IOrder.Items => this.Items;

    IReadOnlyList<IPayment> IOrder.Payments => this._payments;

    IReadOnlyList<IOrderSurcharge> IOrder.Surcharges => this._surcharges;
}
