/*
 * Raises VarianceDetected when a make item reaches Finished status 30 or more seconds before its
 * expected finish time. Start hooks the Changed event of every Make step's station item in the
 * current orders, and then follows the order list. Added orders are hooked, and any other list
 * change unhooks that order. Stop undoes both the existing item subscriptions and the list
 * subscription.
 */
namespace Dorroza.State.Services.Monitoring;

internal class MakeItemTimingVarianceDetector : IMakeItemTimingVarianceDetector
{
	/// <summary>
	/// The variance is measured as expected finish minus actual finish. For example, an item
	/// expected at 45 s past the minute and finished at 10 s gives 35, which reaches the threshold.
	/// </summary>
	internal const int VarianceThresholdSeconds = 30;

	private readonly IState _state;

	public event Action? VarianceDetected;

	public MakeItemTimingVarianceDetector(IState state)
	{
		_state = state;
	}

	public void Start()
	{
		foreach (IOrder order in _state.GetOrders())
		{
			Subscribe(order);
		}

		_state.OrderListChanged += State_OrderListChanged;
	}

	public void Stop()
	{
		foreach (IOrder order in _state.GetOrders())
		{
			Unsubscribe(order);
		}

		_state.OrderListChanged -= State_OrderListChanged;
	}

	private void MakeItem_Changed(IMakeItem           makeItem,
	                              MakeItemChangeType type)
	{
		if ((type == MakeItemChangeType.Status)
		    && (makeItem.Status == Dorroza.State.Status.Finished))
		{
			// FinishedTime is asserted to be set once Status is Finished. A late finish gives a
			// negative value, so it never raises the event.
			var varianceSeconds = (makeItem.ExpectedFinishTime - makeItem.FinishedTime!.Value).TotalSeconds;

			if (varianceSeconds >= VarianceThresholdSeconds)
			{
				VarianceDetected?.Invoke();
			}
		}
	}

	private void State_OrderListChanged(CollectionChangeType type,
	                                    IOrder               order)
	{
		// Every change type other than ItemAdded is treated as a removal.
		if (type == CollectionChangeType.ItemAdded)
		{
			Subscribe(order);
		}
		else
		{
			Unsubscribe(order);
		}
	}

	private void Subscribe(IOrder order)
	{
		// Walks every workflow step of every item in the order. Only Make steps are touched, and
		// their station item is cast to IMakeItem.
		foreach (var step in order.Items.SelectMany(i => i.Workflow.Steps))
		{
			if (step.StationType == Dorroza.StationType.Make)
			{
				((IMakeItem)step.StationItem).Changed += MakeItem_Changed;
			}
		}
	}

	private void Unsubscribe(IOrder order)
	{
		foreach (var step in order.Items.SelectMany(i => i.Workflow.Steps))
		{
			if (step.StationType == Dorroza.StationType.Make)
			{
				((IMakeItem)step.StationItem).Changed -= MakeItem_Changed;
			}
		}
	}
}
