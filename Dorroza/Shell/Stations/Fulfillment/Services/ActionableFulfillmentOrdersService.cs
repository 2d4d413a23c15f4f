using Dorroza.Shell.Services;
using Dorroza.Shell.Stations.Fulfillment.Providers;
using Dorroza.State;

namespace Dorroza.Shell.Stations.Fulfillment.Services;

/// <summary>
/// Keeps two ID lists in provider order: every order, and those where IsMade is true.
/// </summary>
internal sealed class ActionableFulfillmentOrdersService : IActionableQueueItemsService<IFulfillmentOrder>, IDisposable
{
    private readonly IFulfillmentOrdersProvider _ordersProvider;
    private readonly IState _state;
    private readonly int _station;
    private IFulfillmentQueue _queue;

    private readonly List<Guid> _actionableIds = [];
    private readonly List<Guid> _allIds = [];
    private readonly object _lock = new();
    /// <summary>
    /// Handlers only set this flag; GetData rebuilds both lists on its next call, so several events
    /// in a row cost one reload.
    /// </summary>
    private bool _reload;

    public ActionableFulfillmentOrdersService(IFulfillmentOrdersProvider ordersProvider, IState state, ICurrentStation currentStation)
    {
        _ordersProvider = ordersProvider;
        _state = state;
        _station = currentStation.Settings.Number;
        _queue = state.GetFulfillmentQueue(_station, true);

        _ordersProvider.Added += OnAdded;
        _ordersProvider.Removed += OnRemoved;
        _ordersProvider.Recalled += OnRecalled;
        _ordersProvider.Updated += OnUpdated;

        _queue.OrderStatusChanged += OnOrderStatusChanged;
        _state.StateLoaded += OnStateLoaded;

        // Fills both lists up front, because GetData reloads only after an event has set the flag.
        LoadData();
    }

    public void Dispose()
    {
        _ordersProvider.Added -= OnAdded;
        _ordersProvider.Removed -= OnRemoved;
        _ordersProvider.Recalled -= OnRecalled;
        _ordersProvider.Updated -= OnUpdated;

        _queue.OrderStatusChanged -= OnOrderStatusChanged;
        _state.StateLoaded -= OnStateLoaded;
    }

    private void OnStateLoaded()
    {
        // A reload replaces the queues, so the handler moves to the station's new queue, as the
        // orders provider's do.
        _queue.OrderStatusChanged -= OnOrderStatusChanged;
        _queue = _state.GetFulfillmentQueue(_station, true);
        _queue.OrderStatusChanged += OnOrderStatusChanged;
    }

    #region ActionableQueueItemsService Implementation

    public event Action? Changed;

    public (IReadOnlyList<Guid> AllIds, IReadOnlyList<Guid> ActionableIds) GetData()
    {
        lock (_lock)
        {
            if (_reload)
            {
                _reload = false;

                LoadData();
            }

            // These are the live lists, not copies, so a caller that keeps them sees later
            // removals and status additions.
            return (_allIds, _actionableIds);
        }
    }

    #endregion

    private void LoadData()
    {
        var orders = _ordersProvider.GetRecords();

        _actionableIds.Clear();
        _allIds.Clear();
        foreach (var order in orders)
        {
            _allIds.Add(order.Id);
            if (IsActionable(order)) _actionableIds.Add(order.Id);
        }
    }

    private static bool IsActionable(IFulfillmentOrder order)
    {
        //If it's something we can actually make, then it's possible for work to be put into it.
        return order.IsMade;
    }

    private void OnAdded(IFulfillmentOrder order)
    {
        _reload = true;

        Changed?.Invoke();
    }

    private void OnRemoved(IFulfillmentOrder order)
    {
        //We can just remove from the lists without a full reload.
        //This doesn't change actionability of other orders.
        _allIds.Remove(order.Id);
        _actionableIds.Remove(order.Id);

        Changed?.Invoke();
    }

    private void OnRecalled(IFulfillmentOrder order)
    {
        _reload = true;

        Changed?.Invoke();
    }

    private void OnUpdated()
    {
        _reload = true;

        Changed?.Invoke();
    }

    private void OnOrderStatusChanged(IFulfillmentOrder order)
    {
        //Settings can change things without actual product changes (so no updated event)
        //Such as forwarding to another station.
        EvaluateOrder(order);
    }

    private void EvaluateOrder(IFulfillmentOrder order)
    {
        // This only ever adds; an order that stops being actionable stays listed until a reload or
        // its removal.
        if (IsActionable(order) && !_actionableIds.Contains(order.Id))
        {
            _actionableIds.Add(order.Id);
            Changed?.Invoke();
        }
    }
}
