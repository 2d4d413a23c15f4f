/*
 * Keeps an expo queue's orders subscribed to change events, and also their items on virtual
 * stations. Each change is passed to the processor, and the backgrounder wakes whenever the
 * processor returns true. SubscribeChanges attaches the queue handler and evaluates every current
 * order; UnsubscribeChanges detaches all of them.
 */
namespace Dorroza.State.Services.Monitoring.Queue;

using Dorroza.Logging;
using Dorroza.Threading;
using Microsoft.Extensions.Logging;
using Settings.Site;
using System;

internal class ExpoQueueMonitor :
	QueueMonitor
{
	private readonly IExpoQueueMonitorProcessor _processor;
	private readonly IExpoQueue _queue;
	private readonly IState _state;

	public ExpoQueueMonitor(
		IExpoQueue queue,
		IExpoQueueMonitorProcessor processor,
		IPrimaryStationDeviceTracker primaryStationDeviceTracker,
		Station station,
		IState state,
		IBackgrounderFactory backgrounderFactory,
		ILogger logger) :
		base(
			processor,
			primaryStationDeviceTracker,
			station,
			backgrounderFactory,
			logger)
	{
		this._processor = processor;
		this._queue = queue;
		this._state = state;
	}

	protected override void SubscribeChanges()
	{
		this._queue.QueueChanged += this.ExpoQueue_QueueChanged;

		foreach (IExpoOrder order in this._queue.GetOrders())
		{
			this.MonitorOrder(order);
		}
	}

	protected override void UnsubscribeChanges()
	{
		this._queue.QueueChanged -= this.ExpoQueue_QueueChanged;

		foreach (IExpoOrder order in this._queue.GetOrders())
		{
			this.DetachOrder(order);
		}
	}

	private void ExpoItem_Changed(IExpoItem item, ExpoItemChangeType type)
	{
		// Only make status and cancel changes can alter the item's evaluation, so other change types
		// are ignored.
		if (type
			is ExpoItemChangeType.MakeStatusChanged
			or ExpoItemChangeType.Canceled)
		{
			// A true result from EvaluateItem means the processor has work to do.
			if (this._processor.EvaluateItem(item))
			{
				this.Backgrounder.Wake();
			}
		}
	}

	private void ExpoOrder_Changed(IExpoOrder order, ExpoOrderChangeType type)
	{
		if (this._processor.OnOrderChanged(type, order))
		{
			this.Backgrounder.Wake();
		}
	}

	private void ExpoQueue_QueueChanged(CollectionChangeType type, IExpoOrder order)
	{
		if (type == CollectionChangeType.ItemAdded)
		{
			// Acquires and releases the state lock with an empty body, so this handler waits until
			// whoever holds it finishes before evaluating the new order.
			using (this._state.LockObject.EnterScope())
			{
			}

			// Detaching first prevents double subscription if the order was already monitored.
			// Removing a handler that is not attached has no effect.
			this.DetachOrder(order);

			if (this.MonitorOrder(order))
			{
				this.Backgrounder.Wake();
			}
		}
		else if (type == CollectionChangeType.ItemRemoved)
		{
			this.DetachOrder(order);
		}
	}

	private Boolean MonitorOrder(IExpoOrder order)
	{
		order.Changed += this.ExpoOrder_Changed;

		// The order's result is combined by OR with the item results below.
		Boolean awake = this._processor.EvaluateOrder(order);

		// Item subscriptions exist only on virtual stations; DetachOrder applies the same check,
		// so attach and detach stay paired.
		if (this.Station.IsVirtual)
		{
			foreach (IExpoItem itemState in order.Items)
			{
				itemState.Changed += this.ExpoItem_Changed;

				if (this._processor.EvaluateItem(itemState))
				{
					awake = true;
				}
			}
		}

		return awake;
	}

	private void DetachOrder(IExpoOrder order)
	{
		order.Changed -= this.ExpoOrder_Changed;

		if (this.Station.IsVirtual)
		{
			foreach (IExpoItem itemState in order.Items)
			{
				itemState.Changed -= this.ExpoItem_Changed;
			}
		}
	}
}
