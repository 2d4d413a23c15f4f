/*
 * Holds ordering data in memory, keyed by Guid, and hands the registered command handlers to its
 * base class. Orders are kept both in an insertion-ordered list and in a dictionary for lookup,
 * while parties live in a list only. Cash drawers, employees, items, queues and tables are created
 * on the first lookup of any non-empty id, whereas banks, orders, tills and parties return null
 * when unknown.
 */
using Dorroza.State;
using Dorroza.State.Commands;
using Dorroza.Ordering.State.Handlers;

namespace Dorroza.Ordering.State;

internal class OrderingState : Dorroza.State.State<IOrderingCommandHandler>, IWritableOrderingState, IOrderingState
{
	private readonly Dictionary<Guid, Bank> _banks = new Dictionary<Guid, Bank>();
	private readonly Dictionary<Guid, CashDrawer> _cashDrawers = new Dictionary<Guid, CashDrawer>();
	private readonly Dictionary<Guid, Employee> _employees = new Dictionary<Guid, Employee>();
	/// <summary>
	/// These sets record only ids, marking that a bank or party was forcibly owned; the
	/// WasForciblyOwned methods query them.
	/// </summary>
	private readonly HashSet<Guid> _forciblyOwnedBanks = new HashSet<Guid>();
	private readonly HashSet<Guid> _forciblyOwnedParties = new HashSet<Guid>();
	private readonly Dictionary<Guid, Item> _items = new Dictionary<Guid, Item>();
	private readonly Dictionary<Guid, Order> _orderLookup = new Dictionary<Guid, Order>();
	/// <summary>
	/// The list keeps insertion order for Orders, and _orderLookup mirrors it for GetOrder;
	/// AddOrder keeps both in step.
	/// </summary>
	private readonly List<Order> _orders = new List<Order>();
	private readonly List<Party> _parties = new List<Party>();
	public readonly Dictionary<Guid, Queue> _queueLookup = new Dictionary<Guid, Queue>();
	private readonly Dictionary<Guid, Table> _tables = new Dictionary<Guid, Table>();
	private readonly Dictionary<Guid, Till> _tills = new Dictionary<Guid, Till>();

	public IReadOnlyList<IOrder> Orders => _orders;

	public OrderingState(IEnumerable<IOrderingCommandHandler> handlers)
	: base(handlers)
	{
	}

	/// <summary>
	/// The Add methods use Dictionary.Add, so adding a second entry with an existing id throws
	/// ArgumentException.
	/// </summary>
	public void AddBank(Bank bank)
	{
		_banks.Add(bank.Id, bank);
	}

	public void AddEmployee(Employee employee)
	{
		_employees.Add(employee.Id, employee);
	}

	public void AddForciblyOwnedBank(Guid bankId)
	{
		_forciblyOwnedBanks.Add(bankId);
	}

	public void AddForciblyOwnedParty(Guid partyId)
	{
		_forciblyOwnedParties.Add(partyId);
	}

	public void AddOrder(Order order)
	{
		_orders.Add(order);
		_orderLookup.Add(order.Id, order);
	}

	public void AddParty(Party party)
	{
		_parties.Add(party);
	}

	public void AddTill(Till till)
	{
		_tills.Add(till.Id, till);
	}

	/// <summary>
	/// Empties every collection, including the forcibly owned sets and any entries created lazily
	/// by lookups.
	/// </summary>
	protected override void Clear()
	{
		_banks.Clear();
		_cashDrawers.Clear();
		_employees.Clear();
		_forciblyOwnedBanks.Clear();
		_forciblyOwnedParties.Clear();
		_items.Clear();
		_orderLookup.Clear();
		_orders.Clear();
		_parties.Clear();
		_queueLookup.Clear();
		_tables.Clear();
		_tills.Clear();
	}

	public IBank? GetBank(Guid bankId)
	{
		Bank? value;
		_banks.TryGetValue(bankId, out value);

		return value;
	}

	public ICashDrawer? GetCashDrawer(Guid cashDrawerId)
	{
		CashDrawer? value;

		// Lazy creation: an unknown non-empty id gets a new CashDrawer stored under it, so later
		// calls return the same instance, while Guid.Empty leaves the value null.
		if (!_cashDrawers.TryGetValue(cashDrawerId, out value) && (cashDrawerId != Guid.Empty))
		{
			value = new CashDrawer(cashDrawerId);
			_cashDrawers.Add(cashDrawerId, value);
		}

		return value;
	}

	public IEmployee? GetEmployee(Guid employeeId)
	{
		Employee? value;

		if (!_employees.TryGetValue(employeeId, out value) && (employeeId != Guid.Empty))
		{
			value = new Employee(employeeId);
			_employees.Add(employeeId, value);
		}

		return value;
	}

	public IItem? GetItem(Guid itemId)
	{
		Item? value;

		if (!_items.TryGetValue(itemId, out value) && (itemId != Guid.Empty))
		{
			value = new Item(itemId);
			_items.Add(itemId, value);
		}

		return value;
	}

	/// <summary>
	/// Keeps the open parties in that queue, sorts them by CreatedTime ascending and takes the
	/// first, so parties created at 10:00 and 10:05 yield the 10:00 one; returns null when none
	/// match.
	/// </summary>
	public IParty? GetOldestNotClosedPartyInQueue(Guid queueId)
	{
		return _parties
			.Where(i => (!i.IsClosed) && (i.QueueId == queueId))
			.OrderBy(p => p.CreatedTime)
			.FirstOrDefault();
	}

	public IOrder? GetOrder(Guid orderId)
	{
		Order? value;
		_orderLookup.TryGetValue(orderId, out value);

		return value;
	}

	public IParty? GetParty(Guid partyId)
	{
		// Does a linear scan over the party list and returns null when no party has that id.
		return _parties.Where(p => (p.Id == partyId)).FirstOrDefault();
	}

	public IQueue? GetQueue(Guid queueId)
	{
		Queue? value;

		if (!_queueLookup.TryGetValue(queueId, out value) && (queueId != Guid.Empty))
		{
			value = new Queue(queueId);
			_queueLookup.Add(queueId, value);
		}

		return value;
	}

	public ITable? GetTable(Guid tableId)
	{
		Table? value;

		if (!_tables.TryGetValue(tableId, out value) && (tableId != Guid.Empty))
		{
			value = new Table(tableId);
			_tables.Add(value.Id, value);
		}

		return value;
	}

	public ITill? GetTill(Guid tillId)
	{
		Till? value;
		_tills.TryGetValue(tillId, out value);

		return value;
	}

	public bool WasBankForciblyOwned(Guid bankId)
	{
		return _forciblyOwnedBanks.Contains(bankId);
	}

	public bool WasPartyForciblyOwned(Guid partyId)
	{
		return _forciblyOwnedParties.Contains(partyId);
	}
}
