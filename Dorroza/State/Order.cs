
/*
 * Keeps the live state of one order. Identity, source and threshold fields are fixed by the
 * constructor, while the lifecycle timestamps change through transition methods such as Start,
 * Finish, Fulfill, Recall and Release. Every transition ends in one of two private helpers.
 * SetTable calls OnDetailsChanged; the other transitions call OnProductionChanged. Both helpers
 * move ChangedTime, and each records its own sync time. The Is* flags are derived only from
 * whether the matching timestamp is set, so clearing a timestamp undoes the flag. OrderAutomation
 * is a separate read-only holder of four optional transition times, one of which the constructor
 * requires.
 */
namespace Dorroza.State;

internal class Order : IOrderInternal
{
	private readonly Guid? _application;
	private readonly IOrderAutomation _automation;
	private int? _canceledDevice;
	private DateTimeOffset? _canceledTime;
	private readonly string? _channelName;
	private readonly int? _channelNumber;
	/// <summary>
	/// Starts at the creation time. After that it takes whatever "changed" time the latest
	/// transition passed in, so it reflects the last call, not the latest time seen.
	/// </summary>
	private DateTimeOffset _changedTime;
	private DateTimeOffset? _detailsSyncTime;
	private readonly List<IExpoOrderInternal> _expoOrders = [];
	/// <summary>
	/// The constructor replaces this empty dictionary with the caller's instance, or with a new
	/// empty one when null is passed.
	/// </summary>
	private readonly Dictionary<string, string> _extendedData = [];
	private readonly DateTimeOffset _created;
	private readonly string? _destinationName;
	private readonly int? _destinationNumber;
	private DateTimeOffset? _detailsChangedTime;
	private readonly TimeSpan? _earlyThreshold;
	private readonly string? _employee;
	private DateTimeOffset _expectedFinishTime;
	private DateTimeOffset _expectedReleaseTime;
	private DateTimeOffset _expectedStartTime;
	/// <summary>
	/// Incremented on every Finish call. Recall does not decrement it, so finish, recall, finish
	/// leaves it at 2.
	/// </summary>
	private int _finishCount;
	private DateTimeOffset? _finishedTime;
	private int _fulfilledCount;
	private DateTimeOffset? _fulfilledTime;
	private readonly List<IFulfillmentOrderInternal> _fulfillmentOrders = [];
	/// <summary>
	/// Holds only the top-level items passed to AddItem. Modifiers are not in it, which is why
	/// GetComponent also walks the item trees.
	/// </summary>
	private readonly Dictionary<Guid, IOrderItemInternal> _itemLookup = [];
	private readonly List<IOrderItemInternal> _items = [];
	private readonly Guid _id;
	/// <summary>
	/// These stay null until the first SetExpectedTimes call that supplies the matching value. From
	/// then on they never change.
	/// </summary>
	private DateTimeOffset? _initialExpectedFinishTime;
	private DateTimeOffset? _initialExpectedReleaseTime;
	private DateTimeOffset? _initialExpectedStartTime;
	private readonly string? _integrationOrderId;
	private DateTimeOffset? _lastPrinted;
	private readonly TimeSpan? _lateThreshold;
	private bool _manuallyReleased;
	private readonly string _name;
	private readonly List<SentGuestMessage> _guestMessages = [];
	private readonly string? _phone;
	private readonly int? _priority;
	private DateTimeOffset? _productionSyncTime;
	private int _rank;
	private DateTimeOffset? _readyTime;
	private readonly DateTimeOffset? _requestedFinishTime;
	private DateTimeOffset? _releasedTime;
	private readonly bool _sendGuestNotifications;
	private readonly string _sourceChannelId;
	private readonly string? _sourceChannelName;
	private readonly string? _sourceDeviceId;
	private readonly string _sourceId;
	private DateTimeOffset? _startedTime;
	private readonly DateTimeOffset _syncTime;
	private string? _table;
	private readonly TimeSpan? _targetThreshold;
	private readonly bool _wasAdvanceOrder;

	public Guid? Application =>
		_application;

	public IOrderAutomation Automation =>
		_automation;

	internal int? CanceledDevice =>
		_canceledDevice;

	public DateTimeOffset? CanceledTime =>
		_canceledTime;

	public string? ChannelName =>
		_channelName;

	public int? ChannelNumber =>
		_channelNumber;

	public DateTimeOffset ChangedTime =>
		_changedTime;

	/// <summary>
	/// Completed follows the finished time, so Recall makes the order report as not completed
	/// again.
	/// </summary>
	DateTimeOffset? IStateObject.Completed =>
		_finishedTime;

	public DateTimeOffset Created =>
		_created;

	public string? DestinationName =>
		_destinationName;

	public int? DestinationNumber =>
		_destinationNumber;

	public DateTimeOffset? DetailsChangedTime =>
		_detailsChangedTime;

	public DateTimeOffset? DetailsSyncTime =>
		_detailsSyncTime;

	public TimeSpan? EarlyThreshold =>
		_earlyThreshold;

	public string? Employee =>
		_employee;

	public DateTimeOffset ExpectedFinishTime =>
		_expectedFinishTime;

	public DateTimeOffset ExpectedReleaseTime =>
		_expectedReleaseTime;

	public DateTimeOffset ExpectedStartTime =>
		_expectedStartTime;

	public IReadOnlyList<IExpoOrder> ExpoOrders =>
		_expoOrders;

	public IReadOnlyList<IExpoOrderInternal> ExpoOrdersInternal =>
		_expoOrders;

	public IReadOnlyDictionary<string, string> ExtendedData =>
		_extendedData;

	public int FinishCount =>
		_finishCount;

	public DateTimeOffset? FinishedTime =>
		_finishedTime;

	public int FulfilledCount =>
		_fulfilledCount;

	public IReadOnlyList<IFulfillmentOrderInternal> FulfillmentOrdersInternal =>
		_fulfillmentOrders;

	public DateTimeOffset? FulfilledTime =>
		_fulfilledTime;

	public IReadOnlyList<IGuestMessage> GuestMessages =>
		_guestMessages;

	public bool HasFulfillmentOrders =>
		_fulfillmentOrders.Count > 0;

	public Guid Id =>
		_id;

	/// <summary>
	/// Falls back to the creation time when no expected finish has ever been set. The two getters
	/// below do the same for release and start.
	/// </summary>
	public DateTimeOffset InitialExpectedFinishTime =>
		_initialExpectedFinishTime ?? _created;

	public DateTimeOffset InitialExpectedReleaseTime =>
		_initialExpectedReleaseTime ?? _created;

	public DateTimeOffset InitialExpectedStartTime =>
		_initialExpectedStartTime ?? _created;

	public string? IntegrationOrderId =>
		_integrationOrderId;

	public bool IsCanceled =>
		_canceledTime.HasValue;

	public bool IsFinished =>
		_finishedTime.HasValue;

	public bool IsFulfilled =>
		_fulfilledTime.HasValue;

	public bool IsReady =>
		_readyTime.HasValue;

	public bool IsReleased =>
		_releasedTime.HasValue;

	public bool IsStarted =>
		_startedTime.HasValue;

	public IReadOnlyList<IOrderItem> Items =>
		_items;

	public IReadOnlyList<IOrderItemInternal> ItemsInternal =>
		_items;

	public DateTimeOffset? LastPrinted =>
		_lastPrinted;

	public TimeSpan? LateThreshold =>
		_lateThreshold;

	public string Name =>
		_name;

	public bool ManuallyReleased =>
		_manuallyReleased;

	public string? Phone =>
		_phone;

	public int? Priority =>
		_priority;

	public DateTimeOffset? ProductionSyncTime =>
		_productionSyncTime;

	public int Rank =>
		_rank;

	public DateTimeOffset? ReadyTime =>
		_readyTime;

	public DateTimeOffset? ReleasedTime =>
		_releasedTime;

	public DateTimeOffset? RequestedFinishTime =>
		_requestedFinishTime;

	public bool SendGuestNotifications =>
		_sendGuestNotifications;

	public string SourceChannelId =>
		_sourceChannelId;

	public string? SourceChannelName =>
		_sourceChannelName;

	public string? SourceDeviceId =>
		_sourceDeviceId;

	public string SourceId =>
		_sourceId;

	public DateTimeOffset? StartedTime =>
		_startedTime;

	public DateTimeOffset SyncTime =>
		_syncTime;

	public string? Table =>
		_table;

	public TimeSpan? TargetThreshold =>
		_targetThreshold;

	public bool WasAdvanceOrder =>
		_wasAdvanceOrder;

	/// <summary>
	/// The constructor seeds all three expected times and ChangedTime with "created". The received
	/// time becomes the fixed SyncTime. ProductionSyncTime and DetailsSyncTime stay null until the
	/// first transition. Items, expo orders and fulfillment orders are added afterwards.
	/// </summary>
	internal Order(
		Guid id,
		string name,
		DateTimeOffset created,
		DateTimeOffset received,
		int? channelNumber,
		string? channelName,
		string sourceChannelId,
		string? sourceChannelName,
		int? destinationNumber,
		string? destinationName,
		string? sourceDeviceId,
		string sourceId,
		string? integrationOrderId,
		string? employee,
		string? phone,
		DateTimeOffset? requestedFinishTime,
		bool sendGuestNotifications,
		string? table,
		Dictionary<string, string>? extendedData,
		Guid? application,
		int? priority,
		TimeSpan? earlyThreshold,
		TimeSpan? targetThreshold,
		TimeSpan? lateThreshold,
		bool wasAdvanceOrder,
		IOrderAutomation automation)
	{
		_application = application;
		_automation = automation;
		_changedTime = created;
		_created = created;
		_channelNumber = channelNumber;
		_channelName = channelName;
		_destinationNumber = destinationNumber;
		_destinationName = destinationName;
		_earlyThreshold = earlyThreshold;
		_employee = employee;
		_expectedFinishTime = created;
		_expectedReleaseTime = created;
		_expectedStartTime = created;
		// A null argument becomes an empty dictionary, so ExtendedData is never null. A non-null
		// argument is stored as the same reference.
		_extendedData = extendedData ?? [];
		_lateThreshold = lateThreshold;
		_id = id;
		_integrationOrderId = integrationOrderId;
		_name = name;
		_phone = phone;
		_priority = priority;
		_requestedFinishTime = requestedFinishTime;
		_sourceId = sourceId;
		_sourceChannelId = sourceChannelId;
		_sourceChannelName = sourceChannelName;
		_sourceDeviceId = sourceDeviceId;
		_sendGuestNotifications = sendGuestNotifications;
		_syncTime = received;
		_table = table;
		_targetThreshold = targetThreshold;
		_wasAdvanceOrder = wasAdvanceOrder;
	}

	public void AddExpoOrder(
		IExpoOrderInternal expoOrder)
	{
		_expoOrders.Add(expoOrder);
	}

	public void AddFulfillmentOrder(
		IFulfillmentOrderInternal fulfillmentOrder)
	{
		_fulfillmentOrders.Add(fulfillmentOrder);
	}

	public void AddGuestMessage(
		int guestMessage,
		DateTimeOffset time)
	{
		_guestMessages.Add(new SentGuestMessage(guestMessage, time));
	}

	/// <summary>
	/// The item goes into the list first. Dictionary.Add then throws ArgumentException on a
	/// duplicate Id, which leaves the item in the list but not in the lookup.
	/// </summary>
	public void AddItem(
		IOrderItemInternal item)
	{
		_items.Add(item);
		_itemLookup.Add(item.Id, item);
	}

	/// <summary>
	/// Sets only the order-level cancel fields; the items are not touched here. IsCanceled becomes
	/// true because the canceled time now has a value.
	/// </summary>
	public void Cancel(
		DateTimeOffset canceled,
		int? device,
		DateTimeOffset received)
	{
		_canceledTime = canceled;
		_canceledDevice = device;

		OnProductionChanged(canceled, received);
	}

	/// <summary>
	/// Keeps the latest print time regardless of call order. For example, prints at 10:05 and then
	/// 10:02 leave LastPrinted at 10:05.
	/// </summary>
	public void CapturePrint(
		DateTimeOffset time)
	{
		if (_lastPrinted is null || _lastPrinted.Value < time)
			_lastPrinted = time;
	}

	public void Finish(
		DateTimeOffset finished,
		DateTimeOffset received)
	{
		_finishedTime = finished;
		_finishCount++;

		OnProductionChanged(finished, received);
	}

	/// <summary>
	/// Increments FulfilledCount the same way Finish does. Unfulfill clears the time but not the
	/// count.
	/// </summary>
	public void Fulfill(
		DateTimeOffset fulfilled,
		DateTimeOffset received)
	{
		_fulfilledTime = fulfilled;
		_fulfilledCount++;

		OnProductionChanged(fulfilled, received);
	}

	/// <summary>
	/// Looks up top-level items in the dictionary first. It then searches each item's modifier tree
	/// in list order, returning the first match, or null when no item or modifier has that id.
	/// </summary>
	public IOrderItemInternal? GetComponent(
		Guid id)
	{
		if (_itemLookup.TryGetValue(id, out var root))
			return root;

		foreach (var item in _items)
		{
			var modifier = item.GetModifier(id);

			if (modifier is not null)
				return modifier;
		}

		return null;
	}

	/// <summary>
	/// Scans every expo order and keeps those that can resolve the item. The result is a new list,
	/// which is empty when none match.
	/// </summary>
	public List<IExpoOrderInternal> GetExpoOrdersByItem(
		Guid item)
	{
		return _expoOrders
			.Where(o => o.GetItemInternal(item) is not null)
			.ToList();
	}

	/// <summary>
	/// Resolves top-level items only; a modifier id yields null here. TryGetValue leaves result
	/// null when the key is absent.
	/// </summary>
	public IOrderItemInternal? GetItem(
		Guid id)
	{
		_itemLookup.TryGetValue(id, out var result);

		return result;
	}

	public void Ready(
		DateTimeOffset ready,
		DateTimeOffset received)
	{
		_readyTime = ready;

		OnProductionChanged(ready, received);
	}

	/// <summary>
	/// Clears only the finished time. Ready, released, started and FinishCount keep their values.
	/// </summary>
	public void Recall(
		DateTimeOffset recalled,
		DateTimeOffset received)
	{
		_finishedTime = null;

		OnProductionChanged(recalled, received);
	}

	public void Release(
		DateTimeOffset released,
		bool manual,
		DateTimeOffset received)
	{
		_releasedTime = released;
		_manuallyReleased = manual;

		OnProductionChanged(released, received);
	}

	/// <summary>
	/// A null argument leaves that expected time unchanged. The first non-null value for each kind
	/// is also kept as the initial time. For example, a finish of 12:00 and later 12:10 gives
	/// ExpectedFinishTime 12:10 but InitialExpectedFinishTime 12:00. The production stamp runs even
	/// when all three are null.
	/// </summary>
	public void SetExpectedTimes(
		DateTimeOffset? release,
		DateTimeOffset? start,
		DateTimeOffset? finish,
		DateTimeOffset changed,
		DateTimeOffset received)
	{
		if (release is not null)
		{
			_expectedReleaseTime = release.Value;
			_initialExpectedReleaseTime ??= release;
		}

		if (start is not null)
		{
			_expectedStartTime = start.Value;
			_initialExpectedStartTime ??= start;
		}

		if (finish is not null)
		{
			_expectedFinishTime = finish.Value;
			_initialExpectedFinishTime ??= finish;
		}

		OnProductionChanged(changed, received);
	}

	public void SetRank(
		int rank,
		DateTimeOffset changed,
		DateTimeOffset received)
	{
		_rank = rank;

		OnProductionChanged(changed, received);
	}

	/// <summary>
	/// This is the only transition here that counts as a details change rather than a production
	/// change.
	/// </summary>
	public void SetTable(
		string? table,
		DateTimeOffset changed,
		DateTimeOffset received)
	{
		_table = table;

		OnDetailsChanged(changed, received);
	}

	public void Start(
		DateTimeOffset started,
		DateTimeOffset received)
	{
		_startedTime = started;

		OnProductionChanged(started, received);
	}

	public void Unfulfill(
		DateTimeOffset unfulfilledTime,
		DateTimeOffset received)
	{
		_fulfilledTime = null;

		OnProductionChanged(unfulfilledTime, received);
	}

	/// <summary>
	/// Moves ChangedTime and records both the details change time and the time it was received.
	/// </summary>
	private void OnDetailsChanged(
		DateTimeOffset changed,
		DateTimeOffset received)
	{
		_changedTime = changed;
		_detailsChangedTime = changed;
		_detailsSyncTime = received;
	}

	/// <summary>
	/// Moves ChangedTime and the production sync time. The details timestamps stay as they are.
	/// </summary>
	private void OnProductionChanged(
		DateTimeOffset changed,
		DateTimeOffset received)
	{
		_changedTime = changed;
		_productionSyncTime = received;
	}

}

/// <summary>
/// Holds four optional times for automatic order transitions.
/// </summary>
internal class OrderAutomation : IOrderAutomation
{
	private readonly DateTimeOffset? _finishTime;
	private readonly DateTimeOffset? _fulfillTime;
	private readonly DateTimeOffset? _readyTime;
	private readonly DateTimeOffset? _releaseTime;

	/// <summary>
	/// The finish time is non-nullable in the constructor, so a value built here always has one.
	/// That is what lets FinishTime unwrap the nullable field.
	/// </summary>
	public OrderAutomation(
		DateTimeOffset? releaseTime,
		DateTimeOffset? readyTime,
		DateTimeOffset finishTime,
		DateTimeOffset? fulfillTime)
	{
		_finishTime = finishTime;
		_fulfillTime = fulfillTime;
		_readyTime = readyTime;
		_releaseTime = releaseTime;
	}

	public DateTimeOffset FinishTime =>
		_finishTime!.Value;

	public DateTimeOffset? FulfillTime =>
		_fulfillTime;

	public DateTimeOffset? ReadyTime =>
		_readyTime;

	public DateTimeOffset? ReleaseTime =>
		_releaseTime;
}
