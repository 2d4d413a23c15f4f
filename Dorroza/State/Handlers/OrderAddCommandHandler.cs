/*
 * Adds a new order to the state. A converter turns the command into an order plus per-station make
 * items, expo orders and fulfillment orders, and each piece goes into its station's queue. When
 * the context is generating, order timing is calculated and written back onto the command. The
 * order handler is then told the order was added, and a timing recalculation may be raised.
 * Duplicate IDs are logged and ignored.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;
using Dorroza.State.Timing.Calculators;
using Dorroza.Threading;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Handlers;

internal class OrderAddCommandHandler : CommandHandler<OrderAddCommand>
{
	private readonly INewOrderConverterFactory _converterFactory;
	private readonly ILogger _logger;
	private readonly IOrderHandler _orderHandler;
	private readonly IOrderTimingHelper _orderTimingHelper;
	private readonly IThreadStatics _threadStatics;
	private readonly IOrderCalculatorFactory _timingCalculatorFactory;

	public OrderAddCommandHandler(INewOrderConverterFactory converterFactory,
		IOrderCalculatorFactory timingCalculatorFactory, IOrderTimingHelper orderTimingHelper,
		IOrderHandler orderHandler, IThreadStatics threadStatics, ILogger<State> logger)
	{
		_converterFactory = converterFactory;
		_logger = logger;
		_orderHandler = orderHandler;
		_orderTimingHelper = orderTimingHelper;
		_threadStatics = threadStatics;
		_timingCalculatorFactory = timingCalculatorFactory;
	}

	protected override void HandleCommand(OrderAddCommand command, IStateInternal state, ICommandContext context)
	{
		// A SourceId starting with "Test-Add-Hang" logs a warning and calls Sleep with -1; after
		// that the method returns without adding anything.
		if (command.SourceId?.StartsWith("Test-Add-Hang") ?? false)
		{
			_logger.LogWarning("Performing test hang on add for Order {Name}.", command.Name);
			_threadStatics.Sleep(-1);
			return;
		}

		// A second add with an existing ID logs an error and leaves the existing order untouched.
		if (state.GetOrderInternal(command.Id) is not null)
		{
			_logger.LogError("Order with ID {Id} already exists. Ignoring add command.", command.Id);
			return;
		}

		// Maps each closed station's number to its reroute target, for example {4: 2}, so the
		// converter can send work aimed at station 4 to station 2. Every closed station must have
		// a RerouteStation, or Value throws.
		Dictionary<int, int> rerouteStations = state.GetStations()
			.Where(i => !i.IsOpen).ToDictionary(i => i.Number, i => i.RerouteStation!.Value);

		// Execute must run before Order and the per-station maps are read.
		INewOrderConverter converter = _converterFactory.CreateConverter(command, context, rerouteStations);
		converter.Execute();

		// The order joins the state first, then its pieces are added to each station's make, expo
		// and fulfillment queues.
		state.AddOrder(converter.Order);

		foreach (KeyValuePair<int, List<IMakeItemInternal>> pair in converter.MakeItemsByStation)
			state.GetMakeQueueInternal(pair.Key, true).AddItems(pair.Value);

		foreach (KeyValuePair<int, IExpoOrderInternal> pair in converter.ExpoOrderByStation)
			state.GetExpoQueueInternal(pair.Key, true).AddOrder(pair.Value);

		foreach (KeyValuePair<int, IFulfillmentOrderInternal> pair in converter.FulfillmentOrderByStation)
			state.GetFulfillmentQueueInternal(pair.Key, true).AddOrder(pair.Value);

		// Timing is calculated only after the order and its queue entries are in place.
		if (context.Generating)
			UpdateOrderTiming(converter.Order, command, context);

		_orderHandler.OnAdded(converter.Order, context);

		// In generating mode, UpdateOrderTiming has already set RecalculateTiming from the
		// calculator, so that result decides this. Loading never raises the recalculation.
		if (command.RecalculateTiming && !context.Loading)
			state.RaiseRecalculateOrderTimingNeeded(RecalculateOrderTimingTrigger.OrderPrioritized);
	}

	/// <summary>
	/// Walks items and their Modifiers recursively, so modifiers at any depth are indexed by Id; a
	/// duplicate Id makes Dictionary.Add throw.
	/// </summary>
	private static void AddItems(List<OrderAddCommand.Item> items, Dictionary<Guid, OrderAddCommand.Item> lookup)
	{
		foreach (OrderAddCommand.Item item in items)
		{
			lookup.Add(item.Id, item);

			if (item.Modifiers != null)
				AddItems(item.Modifiers, lookup);
		}
	}

	/// <summary>
	/// Builds a flat Id-to-item index over the command's whole item tree.
	/// </summary>
	private static Dictionary<Guid, OrderAddCommand.Item> CreateItemLookup(List<OrderAddCommand.Item> items)
	{
		Dictionary<Guid, OrderAddCommand.Item> lookup = [];
		AddItems(items, lookup);
		return lookup;
	}

	/// <summary>
	/// Copies a calculated timing onto the command: the recalculate flag, order-level times with a
	/// null Rank stored as 0, and each item's times and per-station times.
	/// </summary>
	private static void SetCommandTiming(OrderAddCommand command, OrderTimingWithRecalculate orderTiming)
	{
		command.RecalculateTiming = orderTiming.Recalculate;

		command.Timing = new ExpectedTimingWithRank
		{
			Rank = orderTiming.Rank ?? 0,
			Release = orderTiming.Release,
			Start = orderTiming.Start,
			Finish = orderTiming.Finish
		};

		Dictionary<Guid, OrderAddCommand.Item> lookup = CreateItemLookup(command.Items);

		// A null Items list updates no item timings; every timing Id must exist in the command's
		// item tree, or the indexer throws KeyNotFoundException.
		foreach (OrderItemTiming timing in orderTiming.Items ?? [])
		{
			lookup[timing.Id].Timing = new OrderAddCommand.ItemTiming
			{
				Release = timing.Release,
				Start = timing.Start,
				Finish = timing.Finish,
				Stations = timing.Stations.Select(i => new OrderAddCommand.StationTiming
				{
					Number = i.Station,
					Release = i.Release,
					Start = i.Start,
					Finish = i.Finish
				}).ToArray()
			};
		}
	}

	/// <summary>
	/// Runs a calculator for the order at the context's Created time with no options, applies the
	/// result through the timing helper with true as its flag, then copies it onto the command.
	/// </summary>
	private void UpdateOrderTiming(IOrderInternal order, OrderAddCommand command, ICommandContext context)
	{
		OrderTimingWithRecalculate orderTiming = _timingCalculatorFactory.CreateCalculator(order, context.Created)
			.Calculate(OrderCalculatorOptions.None).ToOrderTiming();

		_orderTimingHelper.UpdateOrderTiming(order, orderTiming, true, context);

		if (context.Generating)
			SetCommandTiming(command, orderTiming);
	}
}
