
/*
 * Models one order line and its modifiers as a tree. Each item keeps a parent reference and a list
 * of child modifiers, and GetRootInternal and GetModifier walk that tree upward and downward. The
 * expected times start at the owning order's creation time. Cancel spreads down the whole tree,
 * while the other transitions affect only the item they are called on. Each item owns its own
 * review and workflow objects. OrderItemReview tracks approve/reject state, and OrderItemStep
 * pairs a station type with a station item.
 */
namespace Dorroza.State;

internal class OrderItem : IOrderItemInternal
{
	private int? _canceledDevice;
	private DateTimeOffset? _canceledTime;
	/// <summary>
	/// Although nullable, these are seeded from order.Created in the constructor. SetExpectedTimes
	/// only assigns non-null values, so they stay non-null.
	/// </summary>
	private DateTimeOffset? _expectedFinishTime;
	private DateTimeOffset? _expectedReleaseTime;
	private DateTimeOffset? _expectedStartTime;
	private DateTimeOffset? _finishedTime;
	private readonly string _guest;
	private readonly List<IOrderItemKeyIngredient> _keyIngredients = [];
	private readonly List<IOrderItemInternal> _modifiers = [];
	private readonly OrderItemReview _orderItemReview = new();
	private readonly OrderItemWorkflow _workflow = new();
	private readonly Guid _id;
	private readonly bool _ignored;
	private DateTimeOffset? _initialExpectedFinishTime;
	private DateTimeOffset? _initialExpectedReleaseTime;
	private DateTimeOffset? _initialExpectedStartTime;
	private readonly int? _item;
	/// <summary>
	/// Holds the caller's list, and ItemFormats hands out that same mutable instance.
	/// </summary>
	private List<int> _itemFormats = [];
	private bool _manuallyReleased;
	private readonly string _name;
	private readonly string? _notes;
	private readonly int _number;
	private readonly IOrderInternal _order;
	private readonly IOrderItemInternal? _parent;
	private readonly decimal _price;
	private readonly int _quantity;
	private DateTimeOffset? _releasedTime;
	private readonly Dictionary<int, int> _serviceItems;
	private readonly string? _sourceGroupId;
	private readonly string _sourceId;
	private DateTimeOffset? _startedTime;
	/// <summary>
	/// Null until Finish records the received time; Recall and Resume set it back to null.
	/// </summary>
	private DateTimeOffset? _syncTime;
	private readonly bool _workflowMatched;
	private readonly int? _workflowNumber;

	internal int? CanceledDevice =>
		_canceledDevice;

	public DateTimeOffset? CanceledTime =>
		_canceledTime;

	/// <summary>
	/// Init-only, so it can only be set in an object initializer at construction.
	/// </summary>
	public bool ExcludeFromTimingSync { get; internal init; }

	public DateTimeOffset? ExpectedFinishTime =>
		_expectedFinishTime;

	public DateTimeOffset? ExpectedReleaseTime =>
		_expectedReleaseTime;

	public DateTimeOffset? ExpectedStartTime =>
		_expectedStartTime;

	public DateTimeOffset? FinishedTime =>
		_finishedTime;

	public string Guest =>
		_guest;

	public Guid Id =>
		_id;

	public bool Ignored =>
		_ignored;

	public DateTimeOffset? InitialExpectedFinishTime =>
		_initialExpectedFinishTime;

	public DateTimeOffset? InitialExpectedReleaseTime =>
		_initialExpectedReleaseTime;

	public DateTimeOffset? InitialExpectedStartTime =>
		_initialExpectedStartTime;

	public bool IsCanceled =>
		_canceledTime.HasValue;

	public bool IsExpoOnly =>
		_workflow.IsExpoOnly;

	public bool IsMakeOnly =>
		_workflow.IsMakeOnly;

	public bool IsFinished =>
		_finishedTime.HasValue;

	public bool IsReleased =>
		_releasedTime.HasValue;

	public bool IsStarted =>
		_startedTime.HasValue;

	public int? Item =>
		_item;

	public IReadOnlyList<IOrderItemKeyIngredient> KeyIngredients =>
		_keyIngredients;

	public List<int> ItemFormats =>
		_itemFormats;

	public bool ManuallyReleased =>
		_manuallyReleased;

	public IReadOnlyList<IOrderItem> Modifiers =>
		_modifiers;

	public IReadOnlyList<IOrderItemInternal> ModifiersInternal =>
		_modifiers;

	public string Name =>
		_name;

	public string? Notes =>
		_notes;

	public int Number =>
		_number;

	public Guid Order =>
		_order.Id;

	public IOrderInternal OrderInternal =>
		_order;

	public IOrderItemReview OrderItemReview =>
		_orderItemReview;

	public IOrderItemReviewInternal OrderItemReviewInternal =>
		_orderItemReview;

	public IOrderItemInternal? Parent =>
		_parent;

	public decimal Price =>
		_price;

	public int Quantity =>
		_quantity;

	public DateTimeOffset? ReleasedTime =>
		_releasedTime;

	public DateTimeOffset? StartedTime =>
		_startedTime;

	public Dictionary<int, int> ServiceItems =>
		_serviceItems;

	public string? SourceGroupId =>
		_sourceGroupId;

	public string SourceId =>
		_sourceId;

	public DateTimeOffset? SyncTime =>
		_syncTime;

	public IOrderItemWorkflow Workflow =>
		_workflow;

	public IOrderItemWorkflowInternal WorkflowInternal =>
		_workflow;

	public bool WorkflowMatched =>
		_workflowMatched;

	public int? WorkflowNumber =>
		_workflowNumber;

	/// <summary>
	/// Storing the parent does not add this item to the parent's modifier list. That link needs a
	/// separate AddModifier call on the parent.
	/// </summary>
	internal OrderItem(
		Guid id,
		IOrderInternal order,
		int number,
		bool ignored,
		string name,
		string? notes,
		int quantity,
		decimal price,
		string sourceId,
		string? sourceGroupId,
		int? item,
		IOrderItemInternal? parent,
		string guest,
		List<int> ItemFormats,
		bool workflowMatched,
		int? workflowNumber,
		Dictionary<int, int> serviceItems,
		List<IOrderItemKeyIngredient> keyIngredients)
	{
		_expectedFinishTime = order.Created;
		_expectedReleaseTime = order.Created;
		_expectedStartTime = order.Created;
		_guest = guest;
		_id = id;
		_ignored = ignored;
		_item = item;
		_itemFormats = ItemFormats;
		_keyIngredients = keyIngredients;
		_modifiers = [];
		_name = name;
		_notes = notes;
		_number = number;
		_order = order;
		_orderItemReview = new OrderItemReview();
		_parent = parent;
		_price = price;
		_quantity = quantity;
		_serviceItems = serviceItems;
		_sourceGroupId = sourceGroupId;
		_sourceId = sourceId;
		_workflowMatched = workflowMatched;
		_workflowNumber = workflowNumber;
	}

	/// <summary>
	/// Appends without checking for duplicates, so the same modifier can be added twice.
	/// </summary>
	internal void AddModifier(
		IOrderItemInternal modifier)
	{
		_modifiers.Add(modifier);
	}

	/// <summary>
	/// Recurses through Cancel on each modifier, so canceling a top-level item stamps the same time
	/// and device on every descendant. Canceling a modifier does not affect its parent.
	/// </summary>
	public void Cancel(
		DateTimeOffset time,
		int? device)
	{
		_canceledTime = time;
		_canceledDevice = device;

		foreach (var modifier in _modifiers)
			modifier.Cancel(time, device);
	}

	/// <summary>
	/// Finishes only this item; the modifiers keep their own finished times.
	/// </summary>
	public void Finish(
		DateTimeOffset finished,
		DateTimeOffset received)
	{
		_finishedTime = finished;
		_syncTime = received;
	}

	/// <summary>
	/// Depth-first, pre-order search of the descendants, checking each modifier before its own
	/// children. The item itself is never matched.
	/// </summary>
	public IOrderItemInternal? GetModifier(
		Guid id)
	{
		foreach (var modifier in _modifiers)
		{
			if (modifier.Id == id)
				return modifier;

			var child = modifier.GetModifier(id);

			if (child is not null)
				return child;
		}

		return null;
	}

	public IOrderItem GetRoot() => GetRootInternal();

	/// <summary>
	/// Follows parent links until an item with no parent is reached. A top-level item returns
	/// itself.
	/// </summary>
	public IOrderItemInternal GetRootInternal()
	{
		if (_parent is null)
			return this;
		else
			return _parent.GetRootInternal();
	}

	/// <summary>
	/// Has the same effect as Resume: both clear the finished time and the sync time.
	/// </summary>
	public void Recall()
	{
		_finishedTime = null;
		_syncTime = null;
	}

	public void Release(
		DateTimeOffset time,
		bool manual)
	{
		_releasedTime = time;
		_manuallyReleased = manual;
	}

	public void Resume()
	{
		_finishedTime = null;
		_syncTime = null;
	}

	/// <summary>
	/// Uses the same first-value-sticks rule as the order's version, but stamps no change or sync
	/// time. The initial getters return null until a value is supplied; they have no fallback to
	/// the creation time.
	/// </summary>
	public void SetExpectedTimes(
		DateTimeOffset? release,
		DateTimeOffset? start,
		DateTimeOffset? finish)
	{
		if (release is not null)
		{
			_expectedReleaseTime = release;
			_initialExpectedReleaseTime ??= release;
		}

		if (start is not null)
		{
			_expectedStartTime = start;
			_initialExpectedStartTime ??= start;
		}

		if (finish is not null)
		{
			_expectedFinishTime = finish;
			_initialExpectedFinishTime ??= finish;
		}

	}

	public void Start(
		DateTimeOffset time)
	{
		_startedTime = time;
	}
}

internal class OrderItemKeyIngredient : IOrderItemKeyIngredient
{
	public int KeyIngredient { get; init; }

	public int Multiplier { get; init; }
}

/// <summary>
/// Tracks the review status of an item, along with the details of its latest rejection.
/// </summary>
internal class OrderItemReview : IOrderItemReviewInternal
{
	public int? Reason { get; private set; }

	public OrderItemReviewStatus Status { get; private set; }

	public int? RejectingStation { get; private set; }

	/// <summary>
	/// Set by Reject and cleared by neither Approve nor Reset. It therefore records that any
	/// rejection ever happened.
	/// </summary>
	public bool PreviouslyRejected { get; private set; } = false;

	public DateTimeOffset? RejectTime { get; private set; }

	/// <summary>
	/// Drops the details of the last rejection but keeps PreviouslyRejected.
	/// </summary>
	public void Approve()
	{
		Reason = null;
		RejectingStation = null;
		RejectTime = null;
		Status = OrderItemReviewStatus.Approved;
	}

	public void Reject(
		int station,
		int? reason,
		DateTimeOffset time)
	{
		Reason = reason;
		RejectingStation = station;
		Status = OrderItemReviewStatus.Rejected;
		RejectTime = time;
		PreviouslyRejected = true;
	}

	/// <summary>
	/// Returns the status to None with the rejection details cleared, and PreviouslyRejected
	/// unchanged.
	/// </summary>
	public void Reset()
	{
		Reason = null;
		RejectingStation = null;
		RejectTime = null;
		Status = OrderItemReviewStatus.None;
	}
}

/// <summary>
/// An immutable pairing of a station type and a station item, both fixed by the constructor.
/// </summary>
internal class OrderItemStep : IOrderItemStep
{
	private readonly IStationItem _stationItem;
	private readonly StationType _stationType;

	public OrderItemStep(StationType stationType, IStationItem stationItem) 
	{
		_stationItem = stationItem;
		_stationType = stationType;
	}

	public IStationItem StationItem
	{
		get
		{
			return _stationItem;
		}
	}

	public StationType StationType
	{
		get
		{
			return _stationType;
		}
	}
}
