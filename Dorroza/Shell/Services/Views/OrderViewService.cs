/*
 * Builds view models for parties and orders from the ordering domain objects, looking up display
 * names for courses, modifier codes, destinations and tenders through the settings service. A
 * party view maps every order, and an order view maps items, their nested modifiers, payments and
 * surcharges. The two-argument MapToOrderView rebuilds an order and then copies Selected flags
 * from an older view by matching Ids, so UI selections survive a model update. Each public mapping
 * runs under one shared lock. The nested lock taken by the two-argument overload is re-entered by
 * the same thread, which C# lock allows.
 */
using Dorroza.Ordering.State;
using Dorroza.Shell.Models.OrderViews;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.TemporarySettings;
using Dorroza.Settings.Site;

namespace Dorroza.Shell.Services.Views;

public class OrderViewService : IOrderViewService
{
    private readonly ISettingsService settingsService;
    /// <summary>
    /// Serialises the public mappings across threads. It guards only these mappings, not the domain
    /// objects they read.
    /// </summary>
    private readonly object stateLock = new();

    public OrderViewService(ISettingsService settingsService)
    {
        this.settingsService = settingsService;
    }

    public PartyView MapToPartyView(IParty party)
    {
        // A null party maps to null, as happens when the user state reports no current party.
        if (party == null)
            return null;

        lock (stateLock)
        {
            PartyView partyView = new()
            {
                Closed = party.IsClosed,
                Id = party.Id,
                Name = party.Name,
                Orders = MapToOrderViewList(party.Orders)
            };

            // True when at least one mapped order can send. A party with no orders gets false.
            partyView.CanSend = partyView.Orders.Where(i => i.CanSend).Any();

            return partyView;
        }
    }

    private List<OrderView> MapToOrderViewList(IReadOnlyList<IOrder> orders)
    {
        List <OrderView> orderViews = new List<OrderView>();
        // Each order is mapped fresh, with no selections copied in.
        foreach (IOrder order in orders)
        {
            orderViews.Add(MapToOrderView(order));
        }

        return orderViews;
    }

    public OrderView MapToOrderView(IOrder order, OrderView selectionsFromOrderView)
    {
        lock (stateLock)
        {
            OrderView orderView = MapToOrderView(order);
            // With no order or no older view there is nothing to copy, so the fresh view is
            // returned as it is.
            if (orderView == default || selectionsFromOrderView == default)
                return orderView;

            // Entries matched by Id take the old Selected flag. New entries keep the value the
            // fresh view gave them, and entries that no longer exist simply vanish with the old
            // view. For example, if item A was selected and item B has been added, A stays
            // selected and B keeps its fresh value.
            foreach (OrderItemView orderItem in orderView.Items)
            {
                OrderItemView selectionItem = selectionsFromOrderView.Items.FirstOrDefault(x => x.Id == orderItem.Id);
                if (selectionItem != null)
                {
                    orderItem.Selected = selectionItem.Selected;
                    // Only the item's own modifiers are matched here. Modifiers nested under a
                    // modifier keep their fresh values.
                    orderItem.Modifiers = MapModifierSelections(orderItem.Modifiers, selectionItem.Modifiers);
                }
            }

            // Payments and surcharges follow the same match by Id as items, copying only Selected.
            foreach (OrderPaymentView orderPayment in orderView.Payments)
            {
                OrderPaymentView selectionItem = selectionsFromOrderView.Payments.FirstOrDefault(x => x.Id == orderPayment.Id);
                if (selectionItem != null)
                {
                    orderPayment.Selected = selectionItem.Selected;
                }
            }

            foreach (OrderSurchargeView orderSurcharge in orderView.Surcharges)
            {
                OrderSurchargeView selectionItem = selectionsFromOrderView.Surcharges.FirstOrDefault(x => x.Id == orderSurcharge.Id);
                if (selectionItem != null)
                {
                    orderSurcharge.Selected = selectionItem.Selected;
                }
            }

            return orderView;
        }
    }

    private List<OrderItemModifierView> MapModifierSelections(
        List<OrderItemModifierView> modifiers,
        List<OrderItemModifierView> selectionModifiers)
    {
        // Updates the fresh modifier views in place and returns the same list.
        foreach (OrderItemModifierView modifier in modifiers)
        {
            OrderItemModifierView selectionModifier = selectionModifiers.FirstOrDefault(x => x.Id == modifier.Id);
            if (selectionModifier != null)
            {
                modifier.Selected = selectionModifier.Selected;
            }
        }

        return modifiers;
    }

    public OrderView MapToOrderView(IOrder order)
    {
        // A null order maps to null, so callers must check before using the view.
        if (order == null)
            return null;

        lock (stateLock)
        {
            // Names are resolved through settings at mapping time. An unknown destination, course
            // or modifier code gives an empty string rather than null.
            return new()
            {
                Balance = order.Balance,
                Closed = order.IsClosed,
                DestinationId = order.DestinationId,
                DestinationName = GetDestinationName(order.DestinationId),
                Id = order.Id,
                Items = MapToOrderItemViewList(order.Items),
                Name = order.Name,
                OrdinalNumber = order.Ordinal,
                Payments = MapToOrderPaymentViewList(order.Payments),
                Refund = order.IsRefund,
                Subtotal = order.Subtotal,
                Surcharges = MapToOrderSurchargeViewList(order.Surcharges),
                Tax = order.Tax,
                TaxExempt = order.IsTaxExempt,
                Total = order.Total
            };
        }
    }

    private List<OrderItemView> MapToOrderItemViewList(IReadOnlyList<IOrderItem> orderItems)
    {
        List<OrderItemView> orderItemViews = new List<OrderItemView>();
        foreach (IOrderItem orderItem in orderItems)
        {
            // Deleted items are left out of the view entirely, so they can't be shown or selected.
            // Voided items are kept, with Voided set.
            if (orderItem.IsDeleted)
                continue;

            orderItemViews.Add(MapToOrderItemView(orderItem));
        }

        return orderItemViews;
    }

    private OrderItemView MapToOrderItemView(IOrderItem orderItem)
    {
        return new()
        {
            Id = orderItem.Id,
            ItemId = orderItem.ItemId,
            SplitItemId = orderItem.SplitItemId,
            Course = GetCourseName(orderItem.CourseId),
            Voided = orderItem.IsVoided,
            Description = orderItem.Description,
            Held = orderItem.IsHeld,
            IsSplit = orderItem.IsSplit,
            Message = orderItem.Message,
            Modifiers = MapToOrderItemModifierViewList(orderItem.Modifiers, orderItem.Id),
            Price = orderItem.Price,
            Quantity = orderItem.Quantity,
            Seat = orderItem.Seat,
            IsSent = orderItem.IsSent,
            SplitCount = orderItem.SplitCount
        };
    }

    /// <summary>
    /// Recursive: each modifier's own modifiers are mapped the same way. Every level carries the
    /// top-level order item's Id, not the Id of its parent modifier.
    /// </summary>
    private List<OrderItemModifierView> MapToOrderItemModifierViewList(
        IReadOnlyList<IOrderItemModifier> orderItemModifiers, Guid orderItemId)
    {
        List<OrderItemModifierView> orderItemModifierViews = new List<OrderItemModifierView>();
        foreach (IOrderItemModifier orderItemModifier in orderItemModifiers)
        {
            orderItemModifierViews.Add(MapToOrderItemModifierView(orderItemModifier, orderItemId));
        }

        return orderItemModifierViews;
    }

    private OrderItemModifierView MapToOrderItemModifierView(IOrderItemModifier orderItemModifier, Guid orderItemId)
    {
        return new OrderItemModifierView()
        {
            Id = orderItemModifier.Id,
            OrderItemId = orderItemId,
            ItemId = orderItemModifier.ItemId,
            Description = orderItemModifier.Description,
            ModifierCodeId = orderItemModifier.ModifierCodeId,
            ModifierCodeName = GetModifierCodeName(orderItemModifier.ModifierCodeId),
            Price = orderItemModifier.Price,
            Quantity = orderItemModifier.Quantity,
            Modifiers = MapToOrderItemModifierViewList(orderItemModifier.Modifiers, orderItemId)
        };
    }

    private List<OrderPaymentView> MapToOrderPaymentViewList(IReadOnlyList<IPayment> orderPayments)
    {
        List<OrderPaymentView> orderPaymentViews = new List<OrderPaymentView>();
        foreach (IPayment orderPayment in orderPayments)
        {
            orderPaymentViews.Add(MapToOrderPaymentView(orderPayment));
        }

        return orderPaymentViews;
    }

    private OrderPaymentView MapToOrderPaymentView(IPayment orderPayment)
    {
        return new OrderPaymentView()
        {
            Id = orderPayment.Id,
            Name = GetTenderName(orderPayment.TenderId),
            Amount = orderPayment.Amount
        };
    }

    private List<OrderSurchargeView> MapToOrderSurchargeViewList(IReadOnlyList<IOrderSurcharge> orderSurcharges)
    {
        List<OrderSurchargeView> orderSurchargeViews = new List<OrderSurchargeView>();
        foreach (IOrderSurcharge orderSurcharge in orderSurcharges)
        {
            orderSurchargeViews.Add(MapToOrderSurchargeView(orderSurcharge));
        }

        return orderSurchargeViews;
    }

    private OrderSurchargeView MapToOrderSurchargeView(IOrderSurcharge orderSurcharge)
    {
        return new OrderSurchargeView()
        {
            Id = orderSurcharge.Id,
            Name = orderSurcharge.Name,
            Amount = orderSurcharge.Amount
        };
    }

    /// <summary>
    /// A null id and an id that settings can't find both give an empty string, so the view never
    /// holds a null course name.
    /// </summary>
    private string GetCourseName(Guid? id)
    {
        if (id == null)
        {
            return string.Empty;
        }

        Course course = settingsService.GetCourse(id.Value);
        if (course == null)
        {
            return string.Empty;
        }

        return course.Name;
    }

    /// <summary>
    /// Same handling of null and not-found ids as GetCourseName.
    /// </summary>
    private string GetModifierCodeName(Guid? id)
    {
        if (id == null)
        {
            return string.Empty;
        }

        ModifierCode modifierCode = settingsService.GetModifierCode(id.Value);
        if (modifierCode == null)
        {
            return string.Empty;
        }

        return modifierCode.Name;
    }

    /// <summary>
    /// The destination id isn't nullable, so only a destination that settings can't find gives an
    /// empty string.
    /// </summary>
    private string GetDestinationName(Guid id)
    {
        Destination dest = settingsService.GetDestination(id);
        if (dest == null)
        {
            return string.Empty;
        }

        return dest.Name;
    }

    /// <summary>
    /// An id that settings can't find gives an empty string.
    /// </summary>
    private string GetTenderName(Guid id)
    {
        Tender tender = settingsService.GetTender(id);
        if (tender == null)
        {
            return string.Empty;
        }

        return "Tender Name";
    }
}
