/*
 * Keeps two id lists for the station's expo orders: every order the provider returns, and those
 * whose items need no more making. Provider additions, recalls and updates only mark the lists
 * stale, and the next GetData rebuilds them under the lock, while removals edit both lists at
 * once. Make-status, release and cancel events from the station's queue re-check a single order
 * and can only add it to the actionable list. Changed is raised so consumers call GetData for
 * fresh copies.
 */
using Dorroza.Settings.Site;
using Dorroza.Shell.Services;
using Dorroza.Shell.Stations.Expo.Providers;
using Dorroza.State;
using System;
using System.Collections.Generic;

namespace Dorroza.Shell.Stations.Expo.Services;

internal sealed class ActionableExpoOrdersService : IActionableQueueItemsService<IExpoOrder>, IDisposable
{
	private readonly List<Guid>				_actionableIds = [ ];
	private readonly List<Guid>				_allIds = [ ];
	private readonly object					_lock = new();
	private readonly IExpoOrdersProvider	_ordersProvider;
	private readonly IState					_state;
	/// <summary>
	/// The station number is kept so OnStateLoaded can fetch this station's queue again.
	/// </summary>
	private readonly int					_station;
	private IExpoQueue						_queue;
	/// <summary>
	/// Set by events that change the provider's record set, and cleared only inside GetData just
	/// before the lists are rebuilt.
	/// </summary>
	private	bool							_reload;

	public event Action? Changed;

	public ActionableExpoOrdersService(IExpoOrdersProvider ordersProvider, IState state, ICurrentStation currentStation)
	{
		_ordersProvider = ordersProvider;
		_state = state;
		_station = currentStation.Settings.Number;
		_queue = state.GetExpoQueue(_station, true);

		_ordersProvider.Added += OnAdded;
		_ordersProvider.Removed += OnRemoved;
		_ordersProvider.Recalled += OnRecalled;
		_ordersProvider.Updated += OnUpdated;
		_queue.ItemMakeStatusChanged += OnItemMakeStatusChanged;
		_queue.OrderCanceled += OnOrderCanceled;
		_queue.OrderReleased += OnOrderReleased;
		_state.StateLoaded += OnStateLoaded;

		LoadData();
	}

	public void Dispose()
	{
		_ordersProvider.Added -= OnAdded;
		_ordersProvider.Removed -= OnRemoved;
		_ordersProvider.Recalled -= OnRecalled;
		_ordersProvider.Updated -= OnUpdated;
		_queue.ItemMakeStatusChanged -= OnItemMakeStatusChanged;
		_queue.OrderCanceled -= OnOrderCanceled;
		_queue.OrderReleased -= OnOrderReleased;
		_state.StateLoaded -= OnStateLoaded;
	}

	private void OnStateLoaded()
	{
		// A reload replaces the queues, so the handlers move to the station's new queue, as the
		// orders provider's do.
		_queue.ItemMakeStatusChanged -= OnItemMakeStatusChanged;
		_queue.OrderCanceled -= OnOrderCanceled;
		_queue.OrderReleased -= OnOrderReleased;
		_queue = _state.GetExpoQueue(_station, true);
		_queue.ItemMakeStatusChanged += OnItemMakeStatusChanged;
		_queue.OrderCanceled += OnOrderCanceled;
		_queue.OrderReleased += OnOrderReleased;
	}

	/// <summary>
	/// Rebuilds both lists from scratch in the provider's order; after construction it is only
	/// called while _lock is held.
	/// </summary>
	private void LoadData()
	{
		var expoOrders = _ordersProvider.GetRecords( );
		_actionableIds.Clear( );
		_allIds.Clear( );

		foreach (var expoOrder in expoOrders)
		{
			_allIds.Add(expoOrder.Id);
			if (IsActionable(expoOrder)) _actionableIds.Add(expoOrder.Id);
		}
	}

	public (IReadOnlyList<Guid> AllIds, IReadOnlyList<Guid> ActionableIds) GetData()
	{
		lock (_lock)
		{
			if (_reload)
			{
				_reload = false;
			    LoadData( );
			}
			// These are copies of the service's lists, so later events do not change what a caller
			// already holds.
			return (_allIds.ToArray( ), _actionableIds.ToArray( ));
		}
	}

	/// <summary>
	/// An order is actionable when each item is canceled, expo-only or finished, so an order with
	/// no items counts as actionable. Example: items Finished and then a non-expo item still in
	/// progress returns false at the second item.
	/// </summary>
	private static bool IsActionable(IExpoOrder expoOrder)
	{
		foreach (var expoItem in expoOrder.Items)
		{
			if
			(
				!expoItem.IsCanceled &&
				!expoItem.IsExpoOnly &&
				expoItem.MakeStatus != Status.Finished
			)
				return false;
		}
		return true;
	}

	private void OnAdded(IExpoOrder order)
	{
		_reload = true;
		Changed?.Invoke();
	}

	private void OnRemoved(IExpoOrder order)
	{
		lock (_lock)
		{
			_allIds.Remove(order.Id);
			_actionableIds.Remove(order.Id);
		}
		Changed?.Invoke();
	}

	private void OnRecalled(IExpoOrder order)
	{
		_reload = true;
		Changed?.Invoke();
	}

	private void OnUpdated()
	{
		_reload = true;
		Changed?.Invoke();
	}

	private void OnItemMakeStatusChanged(IExpoOrder order)
	{
		EvaluateOrder(order);
	}

	private void OnOrderReleased(IExpoOrder order)
	{
		EvaluateOrder(order);
	}

	private void OnOrderCanceled(IExpoOrder order)
	{
		EvaluateOrder(order);
	}

	/// <summary>
	/// The Contains check keeps an id from being listed twice, and Changed is raised only when the
	/// list actually grew, after the lock is released.
	/// </summary>
	private void EvaluateOrder(IExpoOrder order)
	{
		bool added = false;
		lock (_lock)
		{
			if
			(
				IsActionable(order) &&
				!_actionableIds.Contains(order.Id)
			)
			{
				_actionableIds.Add(order.Id);
				added = true;
			}
		}
		if (added)
			Changed?.Invoke( );
	}
}
