/*
 * Converts one order-add command item, including its nested modifiers, into an order item and
 * places it on station queues. Execute first builds the item tree with CreateOrderItem. While it
 * builds, that method collects every modifier that names its own workflow. Execute then routes the
 * root item, and after it each collected modifier, through UpdateQueues. Each workflow step is
 * rerouted, classified by the type of the actual station, and attached to make lists, expo orders
 * or fulfillment orders. These containers are held in the shared NewItemContext, so items
 * converted later in the same order reuse the per-station containers that earlier items created.
 */
using Dorroza.State.Commands;
using static Dorroza.State.Commands.OrderAddCommand;

namespace Dorroza.State.Processing;

internal class NewItemConverter : INewItemConverter
{
    /// <summary>
    /// Per-order state shared by every item converter of one order: workflows by number, station
    /// reroutes, per-station containers, the station id provider and the order itself.
    /// </summary>
    private readonly NewItemContext _context;
    private readonly IEventDispatcher _eventDispatcher;
    private readonly Commands.OrderAddCommand.Item _item;
    private readonly int _itemNumber;
    /// <summary>
    /// Set by Execute; UpdateQueues compares against it by reference to tell the root item from a
    /// modifier.
    /// </summary>
    private OrderItem _orderItem = null!;
    /// <summary>
    /// Filled during CreateOrderItem at any nesting depth and read only afterwards, so the item
    /// tree must be built before routing starts.
    /// </summary>
    private readonly List<ModifierInfo> _separatelyRoutingModifiers;
    private readonly IStateInternal _state;
    public NewItemConverter(Commands.OrderAddCommand.Item item, int itemNumber, NewItemContext context, IStateInternal state,
        IEventDispatcher eventDispatcher)
    {
        _context = context;
        _eventDispatcher = eventDispatcher;
        _item = item;
        _itemNumber = itemNumber;
        _separatelyRoutingModifiers = [];
        _state = state;
    }

    public IOrderItemInternal Execute()
    {
        _orderItem = CreateOrderItem(_item, null);
        // When the item has no workflow or is told to ignore it, no station items are created at
        // all, and the collected modifiers are not routed either. They still stay attached as
        // modifiers of the order item.
        if (_item.Workflow.HasValue && !_item.IgnoreWorkflow)
        {
            UpdateQueues(_item.Workflow.Value, _item.Durations, _orderItem, _item.Timing);
            // Modifiers are routed with null durations, so their step durations come only from the
            // workflow steps. Because CreateOrderItem recurses before it records a modifier,
            // nested modifiers are routed before their parent modifier.
            foreach (ModifierInfo mi in _separatelyRoutingModifiers)
                UpdateQueues(mi.Workflow, null, mi.OrderItem, mi.Timing);
        }

        return _orderItem;
    }

    /// <summary>
    /// Mirrors the full modifier tree under a station item, depth first. Modifiers that also route
    /// separately are included here too, so they appear under their parent's station items as well.
    /// </summary>
    private static void AddModifiers(IStationItemModifierParent parent, IReadOnlyList<IOrderItemInternal> modifiers)
    {
        foreach (IOrderItemInternal modifier in modifiers)
        {
            StationItemModifier stationModifier = CreateStationItemModifier(modifier);
            parent.AddModifier(stationModifier);
            AddModifiers(stationModifier, modifier.ModifiersInternal);
        }
    }

    /// <summary>
    /// A null list gives an empty result; each entry is copied into a new OrderItemKeyIngredient
    /// with the same ingredient and multiplier.
    /// </summary>
    private static List<IOrderItemKeyIngredient> Convert(List<ItemKeyIngredient> keyIngredients)
    {
        List<IOrderItemKeyIngredient> customizedKeyIngredients = [];
        if (keyIngredients != null)
            foreach (ItemKeyIngredient keyIngredient in keyIngredients)
                customizedKeyIngredients.Add(new OrderItemKeyIngredient { KeyIngredient = keyIngredient.KeyIngredient, Multiplier = keyIngredient.Multiplier });
        return customizedKeyIngredients;
    }

    /// <summary>
    /// Automation is looked up by the actual station; the item is registered in the expo order
    /// before its modifiers are attached.
    /// </summary>
    private ExpoItem CreateExpoItem(int station, int originalStation, IOrderItemInternal orderItem, int duration, IExpoOrderInternal expoOrder, bool isModifier, int step)
    {
        ProductionItemAutomation? automation = GetAutomation(station);
        ExpoItem expoItem = new(station, originalStation, orderItem, duration, expoOrder, isModifier, step, automation, _eventDispatcher);
        expoOrder.AddItem(expoItem);
        AddModifiers(expoItem, orderItem.ModifiersInternal);
        return expoItem;
    }

    private static FulfillmentItem CreateFulfillmentItem(int station, int originalStation, IOrderItemInternal orderItem, IFulfillmentOrderInternal fulfillmentOrder, int step)
    {
        FulfillmentItem item = new(station, originalStation, orderItem, fulfillmentOrder, step);
        fulfillmentOrder.AddItem(item);
        AddModifiers(item, orderItem.ModifiersInternal);
        return item;
    }

    /// <summary>
    /// The id comes from the original station and the item id, so an item rerouted elsewhere keeps
    /// the id it would have had on its original station.
    /// </summary>
    private MakeItem CreateMakeItem(int station, int originalStation, IOrderItemInternal orderItem, int duration, PrintTrigger printTrigger,
        bool isModifier, int step, bool isFirstStep, List<IMakeItemInternal> makeItems)
    {
        Guid id = GetMakeItemId(originalStation, orderItem);
        ProductionItemAutomation? automation = GetAutomation(station);
        MakeItem makeItem = new(id, station, originalStation, orderItem, duration, printTrigger, isModifier, step, isFirstStep, automation, _eventDispatcher);
        makeItems.Add(makeItem);
        AddModifiers(makeItem, orderItem.ModifiersInternal);
        return makeItem;
    }

    /// <summary>
    /// All modifiers receive the same _itemNumber as the root item. ExcludeFromTimingSync is false
    /// when the item has no workflow.
    /// </summary>
    private OrderItem CreateOrderItem(Commands.OrderAddCommand.Item item, IOrderItemInternal? parent)
    {
        Workflow? workflow = item.Workflow == null ? null : _context.Workflows[item.Workflow.Value];
        OrderItem orderItem = new(item.Id, _context.Order, _itemNumber, item.Ignored, item.Name, item.Notes, item.Quantity, item.Price,
            item.SourceId, item.SourceGroupId, item.SettingsItem, parent, item.Guest, item.ItemFormats ?? [],
            item.WorkflowMatched, item.Workflow, item.ServiceItems, Convert(item.KeyIngredients ?? []))
        {
            ExcludeFromTimingSync = workflow?.ExcludeFromTiming ?? false
        };
        SetTiming(orderItem, item.Timing);
        if (item.Modifiers != null)
            foreach (Commands.OrderAddCommand.Item modifier in item.Modifiers)
            {
                OrderItem orderModifier = CreateOrderItem(modifier, orderItem);
                // This runs after the recursive call above, so a modifier's own separately routing
                // modifiers are listed before it.
                if (modifier.Workflow != null)
                {
                    ModifierInfo mi = new(modifier.Workflow.Value, orderModifier, modifier.Timing);
                    _separatelyRoutingModifiers.Add(mi);
                }
                orderItem.AddModifier(orderModifier);
            }
        return orderItem;
    }

    private static StationItemModifier CreateStationItemModifier(IOrderItemInternal modifier) =>
        new(modifier);

    /// <summary>
    /// Single lookup with no chaining: with reroutes {3:7, 7:9}, station 3 goes to 7 (not 9), and
    /// an unmapped station 5 stays 5.
    /// </summary>
    private int GetActualStation(int originalStation) =>
        _context.StationReroutes.TryGetValue(originalStation, out int station) ? station : originalStation;

    /// <summary>
    /// Always reads the root item's automation, even when routing a modifier, and takes the first
    /// entry whose station equals the rerouted station.
    /// </summary>
    private ProductionItemAutomation? GetAutomation(int station)
    {
        StationAutomation? automation = _item.Automation?.Stations.FirstOrDefault(i => i.Station == station);
        return automation == null ? null : new ProductionItemAutomation(automation.ReleaseTime, automation.StartTime, automation.FinishTime);
    }

    /// <summary>
    /// An entry matching the step number wins over one matching the station, and the step's own
    /// duration is the fallback. Example: with durations [{Step 2, 30}, {Station 4, 45}], a step
    /// {Number 2, Station 4, Duration 60} gives 30, {Number 3, Station 4} gives 45, and {Number 3,
    /// Station 5} gives 60. Station matching uses the original station, not the rerouted one.
    /// </summary>
    private static int GetDuration(Commands.OrderAddCommand.Step step, List<ItemDuration>? durations)
    {
        ItemDuration? itemDuration = null;
        if (durations?.Count > 0)
        {
            itemDuration = durations.FirstOrDefault(d => d.Step == step.Number);
            itemDuration ??= durations.FirstOrDefault(d => d.Station == step.Station);
        }
        return itemDuration?.Duration ?? step.Duration;
    }

    private StationType GetStationType(int station) =>
        _state.GetStationInternal(station).Type;

    private Guid GetMakeItemId(int station, IOrderItemInternal orderItem) =>
        _context.StationIdProvider.GetId(station, orderItem.Id);

    private Guid GetOrderId(int station) =>
        _context.StationIdProvider.GetId(station, _context.Order.Id);

    /// <summary>
    /// Only make steps get station timing, matched by the original station. A matched entry must
    /// have Release, Start and Finish set; Start and Finish are seconds after release. Example:
    /// release 12:00:00, Start 60, Finish 300 gives 12:01:00 and 12:05:00.
    /// </summary>
    private static void SetStationTiming(OrderItemStep step, ItemTiming? timing)
    {
        if (step.StationType != StationType.Make)
            return;
        IMakeItemInternal makeItem = (IMakeItemInternal)step.StationItem;
        Commands.OrderAddCommand.StationTiming? stationTiming = timing?.Stations?.FirstOrDefault(s => s.Number == makeItem.OriginalStation);
        if (stationTiming != null)
        {
            DateTimeOffset release = stationTiming.Release!.Value;
            makeItem.SetExpectedTimes(release, release.AddSeconds(stationTiming.Start!.Value), release.AddSeconds(stationTiming.Finish!.Value));
        }
    }

    private static void SetTiming(OrderItem orderItem, ItemTiming? timing)
    {
        // No timing leaves the item's expected times untouched; otherwise Release, Start and
        // Finish must be set, with Start and Finish as second offsets as in SetStationTiming.
        if (timing == null)
            return;
        DateTimeOffset release = timing.Release!.Value;
        orderItem.SetExpectedTimes(release, release.AddSeconds(timing.Start!.Value), release.AddSeconds(timing.Finish!.Value));
    }

    /// <summary>
    /// Expo orders are keyed by actual station. The first item of the order to reach a station
    /// creates the expo order with its own print trigger and original station. Later items,
    /// including ones rerouted there from another station, reuse it.
    /// </summary>
    private ExpoItem UpdateExpoQueue(int station, int originalStation, int duration, PrintTrigger printTrigger,
        IOrderItemInternal orderItem, bool isModifier, int step)
    {
        if (!_context.ExpoOrderStation.TryGetValue(station, out IExpoOrderInternal? expoOrder))
        {
            expoOrder = new ExpoOrder(GetOrderId(originalStation), station, originalStation, _context.Order, printTrigger, _eventDispatcher);
            _context.ExpoOrderStation.Add(station, expoOrder);
            _context.Order.AddExpoOrder(expoOrder);
        }
        return CreateExpoItem(station, originalStation, orderItem, duration, expoOrder, isModifier, step);
    }

    /// <summary>
    /// Keyed like the expo queue; fulfillment items carry no duration or print trigger.
    /// </summary>
    private FulfillmentItem UpdateFulfillmentQueue(int station, int originalStation, IOrderItemInternal orderItem, bool isModifier, int step)
    {
        if (!_context.FulfillmentOrderStation.TryGetValue(station, out IFulfillmentOrderInternal? fulfillmentOrder))
        {
            fulfillmentOrder = new FulfillmentOrder(GetOrderId(originalStation), station, originalStation, _context.Order);
            _context.FulfillmentOrderStation.Add(station, fulfillmentOrder);
            _context.Order.AddFulfillmentOrder(fulfillmentOrder);
        }
        return CreateFulfillmentItem(station, originalStation, orderItem, fulfillmentOrder, step);
    }

    /// <summary>
    /// Make items are collected in a plain per-station list with no per-order container; ids come
    /// from GetMakeItemId.
    /// </summary>
    private MakeItem UpdateMakeQueue(int station, int originalStation, int duration, PrintTrigger printTrigger,
        IOrderItemInternal orderItem, bool isModifier, int step, bool isFirstStep)
    {
        if (!_context.MakeItemsByStation.TryGetValue(station, out List<IMakeItemInternal>? makeItems))
        {
            makeItems = [];
            _context.MakeItemsByStation.Add(station, makeItems);
        }
        return CreateMakeItem(station, originalStation, orderItem, duration, printTrigger, isModifier, step, isFirstStep, makeItems);
    }

    /// <summary>
    /// Each step appends one OrderItemStep to the item's workflow in step order. Stations that are
    /// neither Make nor Expo go to fulfillment.
    /// </summary>
    private void UpdateQueues(int workflowNumber, List<ItemDuration>? durations, IOrderItemInternal orderItem, ItemTiming? timing)
    {
        bool isModifier = !ReferenceEquals(orderItem, _orderItem);
        Workflow workflow = _context.Workflows[workflowNumber];
        IOrderItemWorkflowInternal workflowInternal = orderItem.WorkflowInternal;
        bool isFirstStep = true;
        foreach (Commands.OrderAddCommand.Step step in workflow.Steps)
        {
            IStationItem? stationItem;
            int stationOriginal = step.Station;
            int station = GetActualStation(stationOriginal);
            StationType stationType = GetStationType(station);
            int duration = GetDuration(step, durations);
            if (stationType == StationType.Make)
                stationItem = UpdateMakeQueue(station, stationOriginal, duration, step.PrintTrigger, orderItem, isModifier, step.Number, isFirstStep);
            else if (stationType == StationType.Expo)
                stationItem = UpdateExpoQueue(station, stationOriginal, duration, step.PrintTrigger, orderItem, isModifier, step.Number);
            else
                stationItem = UpdateFulfillmentQueue(station, stationOriginal, orderItem, isModifier, step.Number);
            if (stationItem != null)
            {
                OrderItemStep orderItemStep = new(stationType, stationItem);
                workflowInternal.AddStep(orderItemStep);
                SetStationTiming(orderItemStep, timing);
                // Only the first created station item counts as the first step. The flag reaches
                // make items only, so if step 1 is expo, a make item at step 2 is not marked
                // first.
                isFirstStep = false;
            }
        }
    }

    /// <summary>
    /// Keeps what is needed to route a modifier after the whole item tree has been built.
    /// </summary>
    private class ModifierInfo
    {
        public ModifierInfo(int workflow, IOrderItemInternal orderItem, ItemTiming? timing)
        {
            OrderItem = orderItem;
            Timing = timing;
            Workflow = workflow;
        }

        internal IOrderItemInternal OrderItem { get; }

        internal ItemTiming? Timing { get; }

        internal int Workflow { get; }
    }
}
