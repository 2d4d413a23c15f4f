/*
 * Holds the shell's ordering UI state and turns changes to the domain order and party into view
 * models for the screen. The constructor subscribes to the user ordering state. When the current
 * party or order changes, the handlers move their subscription from the old object to the new one,
 * rebuild the view through the order view service and raise a Changed event. Later edits to that
 * object raise an Updated event with a fresh view, and an order update also replaces that order's
 * entry in the cached party view. Simple selections such as queue, quantity, seat and modifier
 * code raise UIUpdated only when their value actually changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorroza.Shell.Models.OrderViews;
using Dorroza.Ordering.State;
using Dorroza.Ordering.User;
using Dorroza.Shell.Services.Views;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.TemporarySettings;

namespace Dorroza.Shell.Services.UI;

public class OrderingUIState : IOrderingUIState
{
    private readonly IOrderViewService _orderViewService;
    private readonly ISettingsService _settingsService;
    private readonly IUserOrderingState _userState;

    /// <summary>
    /// Cached views handed out by the getters. Both stay null until the user state reports a
    /// current order or party, and become null again when it reports none.
    /// </summary>
    private OrderView _currentOrderView;
    private PartyView _currentPartyView;
    private Guid? _currentQueueId;
    private Guid? _modifierCodeId;
    /// <summary>
    /// Starts at 1, so setting it to 1 before any other change raises no UIUpdated event.
    /// </summary>
    private int _quantity = 1;
    private byte? _seat;

    public Guid? CurrentQueueId
    {
        get
        {
            return _currentQueueId;
        }
        set
        {

            // Setting the same value, including null over null, raises no event, so listeners
            // refresh only on real changes.
            if (value != _currentQueueId)
            {
                _currentQueueId = value;
                NotifyUIUpdated(UIUpdateType.Queue);
            }
        }
    }

    public Guid? LastOrderItemId { get; set; }

    public Guid? ModifierCodeId
    {
        get
        {
            return _modifierCodeId;
        }
        set
        {

            if (value != _modifierCodeId)
            {
                _modifierCodeId = value;
                NotifyUIUpdated(UIUpdateType.ModifierCode);
            }
        }
    }

    public Guid? PartyQueueId { get; set; }

    public int Quantity
    {
        get
        {
            return _quantity;
        }
        set
        {
            if (value != _quantity)
            {
                _quantity = value;
                NotifyUIUpdated(UIUpdateType.Quantity);
            }
        }
    }

    public byte? Seat
    {
        get
        {
            return _seat;
        }
        set
        {
            // Both sides are lifted to int? for the comparison. Null equals null, null differs
            // from any seat, and two seats compare by number.
            if ((int?)value != (int?)_seat)
            {
                _seat = value;
                NotifyUIUpdated(UIUpdateType.Seat);
            }
        }
    }

    public bool ShowServiceDetails { get; set; }

    #region Events

    /// <summary>
    /// Occured when CurrentOrder has been modified.
    /// </summary>
    public event EventHandler<CurrentOrderChangedEventArgs> CurrentOrderChanged;

    /// <summary>
    /// Occured when the current order model is updated.
    /// </summary>
    public event EventHandler<CurrentOrderUpdatedEventArgs> CurrentOrderUpdated;

    /// <summary>
    /// Occured when CurrentParty has been modified.
    /// </summary>
    public event EventHandler<CurrentPartyChangedEventArgs> CurrentPartyChanged;

    /// <summary>
    /// Occurs when the current party model is updated.
    /// </summary>
    public event EventHandler<CurrentPartyUpdatedEventArgs> CurrentPartyUpdated;

    /// <summary>
    /// Occurs when the any type of UI element changes.
    /// </summary>
    public event EventHandler<UIUpdatedEventArgs> UIUpdated;

    #endregion Events

    public OrderingUIState(IOrderViewService orderViewService, IUserOrderingState userState, ISettingsService settingsService)
    {
        _orderViewService = orderViewService;
        _settingsService = settingsService;
        _userState = userState;
        // The first configured queue becomes the default party queue, so the settings must list at
        // least one queue when this object is built.
        PartyQueueId = _settingsService.GetQueues()[0].Id;

        // The views stay null until the user state raises its first change event, because nothing
        // is mapped at construction.
        _userState.CurrentPartyChanged += UserState_CurrentPartyChanged;
        _userState.CurrentOrderChanged += UserState_CurrentOrderChanged;
    }

    public OrderView GetCurrentOrderView()
    {
        return _currentOrderView;
    }

    public PartyView GetCurrentPartyView()
    {
        return _currentPartyView;
    }

    public void NotifyUIUpdated(UIUpdateType type)
    {
        UIUpdatedEventArgs args = new UIUpdatedEventArgs(type);
        // Raised with a null sender, so listeners tell the changes apart only by the args' Type.
        UIUpdated?.Invoke(null, args);
    }

    private void CurrentParty_PartyUpdated(object sender, PartyChangedEventArgs args)
    {
        // The whole party is remapped on every party change, so any selections and patched order
        // views held in the previous party view are not carried over.
        _currentPartyView = _orderViewService.MapToPartyView(args.Party);
        CurrentPartyUpdatedEventArgs eventArgs = new CurrentPartyUpdatedEventArgs(_currentPartyView, args.Type);
        CurrentPartyUpdated?.Invoke(_currentPartyView, eventArgs);
    }

    private void CurrentOrder_OrderUpdated(object sender, OrderChangedEventArgs args)
    {
        // Passing the previous view carries item, modifier, payment and surcharge selections over
        // to the rebuilt view by Id. A null order yields null.
        _currentOrderView = _orderViewService.MapToOrderView(args.Order, _currentOrderView);
        // After a Close change, the selections that were just carried over are cleared again.
        if (args.Type == OrderChangedType.Close && _currentOrderView != null)
        {
            _currentOrderView.ClearSelections(false);
        }

        // Keeps the party view in step with the order. The rebuilt order view replaces the party
        // entry with the same Id, so both views then share one object. If no entry matches, the
        // party view is left as it is.
        if (_currentPartyView != null && _currentOrderView != null)
        {
            for (int i = 0; i < _currentPartyView.Orders.Count; i++)
            {
                if (_currentPartyView.Orders[i].Id == args.Order.Id)
                {
                    _currentPartyView.Orders[i] = _currentOrderView;
                    break;
                }
            }
        }

        CurrentOrderUpdatedEventArgs eventArgs = new CurrentOrderUpdatedEventArgs(_currentOrderView, args.Type);
        CurrentOrderUpdated?.Invoke(_currentOrderView, eventArgs);
    }

    private void UserState_CurrentOrderChanged(object sender, Dorroza.Ordering.User.CurrentOrderChangedEventArgs e)
    {
        // Moving the handler from the old order to the new one means only the current order's
        // changes reach CurrentOrder_OrderUpdated. Without the removal, edits to an earlier order
        // would overwrite the current view.
        if (e.OldOrder != null)
        {
            e.OldOrder.OrderChanged -= CurrentOrder_OrderUpdated;
        }

        if (e.NewOrder != null)
        {
            e.NewOrder.OrderChanged += CurrentOrder_OrderUpdated;
        }

        // No previous view is passed here, so a newly current order starts with no carried-over
        // selections.
        _currentOrderView = _orderViewService.MapToOrderView(e.NewOrder);

        CurrentOrderChangedEventArgs args =
            new(_currentOrderView);

        CurrentOrderChanged?.Invoke(null, args);
    }

    private void UserState_CurrentPartyChanged(object sender, Dorroza.Ordering.User.CurrentPartyChangedEventArgs e)
    {
        // Same handover as for orders, so only the current party's changes rebuild the party view.
        if (e.OldParty != null)
        {
            e.OldParty.PartyChanged -= CurrentParty_PartyUpdated;
        }

        if (e.NewParty != null)
        {
            e.NewParty.PartyChanged += CurrentParty_PartyUpdated;
        }

        _currentPartyView = _orderViewService.MapToPartyView(e.NewParty);

        CurrentPartyChangedEventArgs args =
            new(_currentPartyView);

        CurrentPartyChanged?.Invoke(null, args);
    }
}

/// <summary>
/// Carries the view of the new current order, which is null when there is no current order.
/// </summary>
public class CurrentOrderChangedEventArgs : EventArgs
{
    public OrderView Order { get; set; }

    public CurrentOrderChangedEventArgs(OrderView order)
    {
        Order = order;
    }
}

public class CurrentOrderUpdatedEventArgs : EventArgs
{
    public OrderView Order { get; set; }
    public OrderChangedType Type { get; set; }

    public CurrentOrderUpdatedEventArgs(OrderView order, OrderChangedType type)
    {
        Order = order;
        Type = type;
    }
}

public class CurrentPartyChangedEventArgs : EventArgs
{
    public PartyView Party { get; set; }

    public CurrentPartyChangedEventArgs(PartyView party)
    {
        Party = party;
    }
}

public class CurrentPartyUpdatedEventArgs : EventArgs
{
    public PartyView Party { get; set; }
    public PartyChangedType Type { get; set; }

    public CurrentPartyUpdatedEventArgs(PartyView party, PartyChangedType type)
    {
        Party = party;
        Type = type;
    }
}

/// <summary>
/// Args for UIUpdated. The internal constructor means only this assembly can create them.
/// </summary>
public class UIUpdatedEventArgs : EventArgs
{
    private readonly UIUpdateType _type;

    public UIUpdateType Type
    {
        get { return _type; }
    }

    internal UIUpdatedEventArgs(UIUpdateType type)
    {
        _type = type;
    }
}
