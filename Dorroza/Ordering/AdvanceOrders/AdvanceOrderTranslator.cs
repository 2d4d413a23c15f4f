/*
 * Converts advance orders between four shapes: the API new-order form, the local AdvanceOrder, the
 * persisted AdvanceOrderInfo row and the site form. The site form splits an order into a Static
 * part, holding what is fixed at receipt, and a Change part, holding cancel time, queue time and
 * status. The row keeps id, application, name, times, status and item count as their own fields.
 * Everything else goes into a Details JSON string, written and read through the injected
 * serializer with the same default cached options. Item lists are copied item by item, modifiers
 * included, only when crossing to or from the API form; other conversions assign the item list as
 * is.
 */
using Dorroza.Api.Order;
using Dorroza.Ordering.Persistence;
using Dorroza.State.AdvanceOrders;
using Dorroza.State.AdvanceOrders.Site;
using Dorroza.Text.Json;
using AdvanceOrderStatus = Dorroza.State.AdvanceOrders.AdvanceOrderStatus;

namespace Dorroza.Ordering.AdvanceOrders;

/// <inheritdoc />
internal class AdvanceOrderTranslator(IJsonSerializer jsonSerializer) : IAdvanceOrderTranslator
{
    /// <summary>
    /// Every read and write of Details goes through this serializer with
    /// JsonSerializerOptionsCache.Default, so rows written by one method deserialize in the others.
    /// </summary>
    private readonly IJsonSerializer _jsonSerializer = jsonSerializer;

    /// <inheritdoc />
    public NewOrderInternal ToApi(AdvanceOrder order)
    {
        // Only fields the API form carries are copied; Id, Application, ReceivedTime, Status,
        // QueuedTime and CanceledTime stay behind. Items are rebuilt through ToNew, so the result
        // shares no item or modifier objects with the local order.
        return new()
        {
            Employee = order.Employee,
            ExtendedData = order.ExtendedData,
            IntegrationOrderId = order.IntegrationOrderId,
            Items = [.. order.Items.Select(ToNew)],
            Name = order.Name,
            Phone = order.Phone,
            RequestedTime = order.RequestedTime,
            SendGuestNotifications = order.SendGuestNotifications,
            SourceChannelId = order.SourceChannelId,
            SourceChannelName = order.SourceChannelName,
            SourceDeviceId = order.SourceDeviceId,
            SourceId = order.SourceId,
            Table = order.Table
        };
    }

    /// <inheritdoc />
    public AdvanceOrder ToLocal(NewOrderInternal order, Guid id, Guid application, DateTimeOffset receivedTime)
    {
        // A freshly received order always starts as Internal with no queued or canceled time.
        // RequestedTime is optional in the API form but required here: the caller must have set
        // it, because reading Value on a null RequestedTime throws InvalidOperationException.
        return new()
        {
            Application = application,
            Employee = order.Employee,
            ExtendedData = order.ExtendedData,
            Id = id,
            IntegrationOrderId = order.IntegrationOrderId,
            Items = [.. order.Items.Select(ToAdvance)],
            Name = order.Name,
            Phone = order.Phone,
            ReceivedTime = receivedTime,
            RequestedTime = order.RequestedTime!.Value,
            SendGuestNotifications = order.SendGuestNotifications,
            SourceChannelId = order.SourceChannelId,
            SourceChannelName = order.SourceChannelName,
            SourceDeviceId = order.SourceDeviceId,
            SourceId = order.SourceId,
            Status = AdvanceOrderStatus.Internal,
            Table = order.Table
        };
    }

    /// <inheritdoc />
    public AdvanceOrder ToLocal(AdvanceOrderInfo orderInfo)
    {
        // Name, status and the time fields come from the row's own fields, and the rest comes from
        // the deserialized Details.
        var details = _jsonSerializer.Deserialize<AdvanceOrderDetails>(orderInfo.Details, JsonSerializerOptionsCache.Default);
        return new()
        {
            Application = orderInfo.Application,
            CanceledTime = orderInfo.CanceledTime,
            Employee = details.Employee,
            ExtendedData = details.ExtendedData,
            Id = orderInfo.Id,
            IntegrationOrderId = details.IntegrationOrderId,
            Items = details.Items,
            Name = orderInfo.Name,
            Phone = details.Phone,
            QueuedTime = orderInfo.QueuedTime,
            ReceivedTime = orderInfo.ReceivedTime,
            RequestedTime = orderInfo.RequestedTime,
            SendGuestNotifications = details.SendGuestNotifications,
            SourceChannelId = details.SourceChannelId,
            SourceChannelName = details.SourceChannelName,
            SourceDeviceId = details.SourceDeviceId,
            SourceId = details.SourceId,
            Status = orderInfo.Status,
            Table = details.Table
        };
    }

    /// <inheritdoc />
    public AdvanceOrderInfo ToPersistence(AdvanceOrder order)
    {
        // Details is written by passing the whole local order as AdvanceOrderDetails. ItemCount is
        // taken from the item list and stored beside the JSON, so it matches the serialized items
        // at write time.
        return new()
        {
            Application = order.Application,
            CanceledTime = order.CanceledTime,
            Details = _jsonSerializer.Serialize<AdvanceOrderDetails>(order, JsonSerializerOptionsCache.Default),
            Id = order.Id,
            ItemCount = order.Items.Count,
            Name = order.Name,
            QueuedTime = order.QueuedTime,
            ReceivedTime = order.ReceivedTime,
            RequestedTime = order.RequestedTime,
            Status = order.Status
        };
    }

    /// <inheritdoc />
    public AdvanceOrderInfo ToPersistence(Dorroza.State.AdvanceOrders.Site.AdvanceOrder order)
    {
        // The site order must carry Static, as one built by ToSite with full set to true does.
        // Without it this line dereferences a null Static.
        var details = new AdvanceOrderDetails
        {
            Employee = order.Static.Employee,
            ExtendedData = order.Static.ExtendedData,
            IntegrationOrderId = order.Static.IntegrationOrderId,
            Items = order.Static.Items,
            Phone = order.Static.Phone,
            SendGuestNotifications = order.Static.SendGuestNotifications,
            SourceChannelId = order.Static.SourceChannelId,
            SourceChannelName = order.Static.SourceChannelName,
            SourceDeviceId = order.Static.SourceDeviceId,
            SourceId = order.Static.SourceId,
            Table = order.Static.Table
        };

        // A site order without Change maps to status Internal with no canceled or queued time.
        // This mirrors ToSite, which leaves Change out for Internal orders, so an Internal order
        // survives the round trip.
        return new()
        {
            Application = order.Static.Application,
            CanceledTime = order.Change?.CanceledTime,
            Details = _jsonSerializer.Serialize(details, JsonSerializerOptionsCache.Default),
            Id = order.Id,
            ItemCount = details.Items.Count,
            Name = order.Static.Name,
            QueuedTime = order.Change?.QueuedTime,
            ReceivedTime = order.Static.ReceivedTime,
            RequestedTime = order.Static.RequestedTime,
            Status = order.Change?.Status ?? AdvanceOrderStatus.Internal
        };
    }

    /// <inheritdoc />
    public Dorroza.State.AdvanceOrders.Site.AdvanceOrder ToSite(AdvanceOrderInfo persistence, bool full)
    {
        // Id is always set. Static and Change are filled only when the checks below call for them.
        var order = new Dorroza.State.AdvanceOrders.Site.AdvanceOrder
        {
            Id = persistence.Id
        };

        // With full false, Details is never deserialized and Static stays unset. The result then
        // carries only Id and, for non-Internal orders, the Change part; CancelOrderTask uses this
        // lighter form.
        if (full)
        {
            var details = _jsonSerializer.Deserialize<AdvanceOrderDetails>(persistence.Details, JsonSerializerOptionsCache.Default);
            order.Static = new AdvanceOrderStatic
            {
                Application = persistence.Application,
                Employee = details.Employee,
                ExtendedData = details.ExtendedData,
                IntegrationOrderId = details.IntegrationOrderId,
                Items = details.Items,
                Name = persistence.Name,
                Phone = details.Phone,
                ReceivedTime = persistence.ReceivedTime,
                RequestedTime = persistence.RequestedTime,
                SendGuestNotifications = details.SendGuestNotifications,
                SourceChannelId = details.SourceChannelId,
                SourceChannelName = details.SourceChannelName,
                SourceDeviceId = details.SourceDeviceId,
                SourceId = details.SourceId,
                Table = details.Table
            };
        }
        // An Internal row gets no Change part, so receivers see only the static data until the
        // order is queued or canceled.
        if (persistence.Status != AdvanceOrderStatus.Internal)
        {
            order.Change = new AdvanceOrderChange
            {
                CanceledTime = persistence.CanceledTime,
                QueuedTime = persistence.QueuedTime,
                Status = persistence.Status
            };
        }

        return order;
    }

    /// <inheritdoc />
    public Dorroza.State.AdvanceOrders.Site.AdvanceOrder ToSite(AdvanceOrder order, bool full)
    {
        // Same shape rules as the row-based overload, but fields come straight from the local
        // order, so there is no JSON step.
        var site = new Dorroza.State.AdvanceOrders.Site.AdvanceOrder
        {
            Id = order.Id
        };

        // Like the overload above, Static is filled only when full is true.
        if (full)
        {
            site.Static = new AdvanceOrderStatic
            {
                Application = order.Application,
                Employee = order.Employee,
                ExtendedData = order.ExtendedData,
                IntegrationOrderId = order.IntegrationOrderId,
                Items = order.Items,
                Name = order.Name,
                Phone = order.Phone,
                ReceivedTime = order.ReceivedTime,
                RequestedTime = order.RequestedTime,
                SendGuestNotifications = order.SendGuestNotifications,
                SourceChannelId = order.SourceChannelId,
                SourceChannelName = order.SourceChannelName,
                SourceDeviceId = order.SourceDeviceId,
                SourceId = order.SourceId,
                Table = order.Table
            };
        }
        // A local order still marked Internal produces a site form with no Change.
        if (order.Status != AdvanceOrderStatus.Internal)
        {
            site.Change = new()
            {
                CanceledTime = order.CanceledTime,
                QueuedTime = order.QueuedTime,
                Status = order.Status
            };
        }

        return site;
    }

    /// <inheritdoc />
    public void Update(AdvanceOrderInfo order, AdvanceOrderChange change)
    {
        // Only the three row fields that a change touches are overwritten. Details is left as it
        // is, because status and times live in their own fields.
        order.CanceledTime = change.CanceledTime;
        order.QueuedTime = change.QueuedTime;
        order.Status = change.Status;
    }

    /// <inheritdoc />
    public void Update(Dorroza.State.AdvanceOrders.Site.AdvanceOrder order, AdvanceOrder change)
    {
        // Change is created when the site order had none, as for Internal orders. The three fields
        // are then overwritten from the local order, so the result mirrors its status even if that
        // status is Internal.
        order.Change ??= new();
        order.Change.CanceledTime = change.CanceledTime;
        order.Change.QueuedTime = change.QueuedTime;
        order.Change.Status = change.Status;
    }

    /// <inheritdoc />
    public void Update(Dorroza.State.AdvanceOrders.Site.AdvanceOrder existing, AdvanceOrderChange change)
    {
        // Same as the overload above, with values taken from an AdvanceOrderChange instead of a
        // full local order.
        existing.Change ??= new();
        existing.Change.CanceledTime = change.CanceledTime;
        existing.Change.QueuedTime = change.QueuedTime;
        existing.Change.Status = change.Status;
    }

    /// <summary>
    /// A null Modifiers list stays null instead of becoming empty. A non-null list is rebuilt
    /// through the modifier overload below.
    /// </summary>
    private AdvanceOrderItem ToAdvance(NewOrderItem item)
    {
        return new()
        {
            Guest = item.Guest,
            Ignore = item.Ignore,
            Modifiers = item.Modifiers?.Select(ToAdvance).ToList(),
            Name = item.Name,
            Notes = item.Notes,
            Price = item.Price,
            Quantity = item.Quantity,
            SourceId = item.SourceId,
            SourceGroupId = item.SourceGroupId
        };
    }

    /// <summary>
    /// The modifier overload calls itself for nested modifiers. The recursion goes as deep as the
    /// input and stops at modifiers whose Modifiers is null or empty.
    /// </summary>
    private AdvanceOrderItemModifier ToAdvance(NewOrderItemModifier modifier)
    {
        return new()
        {
            Name = modifier.Name,
            Modifiers = modifier.Modifiers?.Select(ToAdvance).ToList(),
            Price = modifier.Price,
            Quantity = modifier.Quantity,
            SourceId = modifier.SourceId,
            SourceGroupId = modifier.SourceGroupId
        };
    }

    /// <summary>
    /// Reverse of ToAdvance, with the same null handling for Modifiers.
    /// </summary>
    private NewOrderItem ToNew(AdvanceOrderItem item)
    {
        return new()
        {
            Guest = item.Guest,
            Ignore = item.Ignore,
            Modifiers = item.Modifiers?.Select(ToNew).ToList(),
            Name = item.Name,
            Notes = item.Notes,
            Price = item.Price,
            Quantity = item.Quantity,
            SourceId = item.SourceId,
            SourceGroupId = item.SourceGroupId
        };
    }

    /// <summary>
    /// Recursive like its ToAdvance counterpart, so nesting depth is kept in both directions.
    /// </summary>
    private NewOrderItemModifier ToNew(AdvanceOrderItemModifier modifier)
    {
        return new()
        {
            Name = modifier.Name,
            Modifiers = modifier.Modifiers?.Select(ToNew).ToList(),
            Price = modifier.Price,
            Quantity = modifier.Quantity,
            SourceId = modifier.SourceId,
            SourceGroupId = modifier.SourceGroupId
        };
    }
}
