/*
 * Builds an Order from an order-add command and converts its items in command order. Execute
 * creates the order and applies order-level timing. It then makes one NewItemContext that is
 * shared by every item converter, so per-station make lists, expo orders and fulfillment orders
 * accumulate across items. After Execute, the order and those dictionaries are exposed read-only;
 * before it, Order is null.
 */
using Dorroza.State.Commands;
using static Dorroza.State.Commands.OrderAddCommand;

namespace Dorroza.State.Processing;

internal class NewOrderConverter : INewOrderConverter
{
    private readonly ICommandContext _context;
    private readonly Dictionary<int, IExpoOrderInternal> _expoOrderByStation;
    private readonly Dictionary<int, IFulfillmentOrderInternal> _fulfillmentOrderByStation;
    private readonly INewItemConverterFactory _itemConverterFactory;
    /// <summary>
    /// Running counter starting at 1, passed by reference to the number generator for each item.
    /// </summary>
    private int _itemNumber;
    private readonly IItemNumberGenerator _itemNumberGenerator;
    private readonly Dictionary<int, List<IMakeItemInternal>> _makeItemsByStation;
    private readonly OrderAddCommand _newOrder;
    private Order _order = null!;
    private readonly Dictionary<int, int> _stationReroutes;
    private readonly Dictionary<int, Workflow> _workflows;
    public NewOrderConverter(OrderAddCommand newOrder, ICommandContext context, Dictionary<int, int> stationReroutes,
        INewItemConverterFactory itemConverterFactory, IItemNumberGenerator itemNumberGenerator)
    {
        _context = context;
        _expoOrderByStation = [];
        _fulfillmentOrderByStation = [];
        _itemConverterFactory = itemConverterFactory;
        _itemNumber = 1;
        _itemNumberGenerator = itemNumberGenerator;
        _makeItemsByStation = [];
        _newOrder = newOrder;
        _stationReroutes = stationReroutes;
        // ToDictionary throws on duplicate workflow numbers, so each workflow number in the
        // command must be unique.
        _workflows = newOrder.Workflows.ToDictionary(i => i.Number);
    }

    public IReadOnlyDictionary<int, IExpoOrderInternal> ExpoOrderByStation =>
        _expoOrderByStation;

    public IReadOnlyDictionary<int, IFulfillmentOrderInternal> FulfillmentOrderByStation =>
        _fulfillmentOrderByStation;

    public IReadOnlyDictionary<int, List<IMakeItemInternal>> MakeItemsByStation =>
        _makeItemsByStation;

    public IOrderInternal Order =>
        _order;

    public void Execute()
    {
        // The requested finish time is truncated to whole seconds; it stays null when not given.
        DateTimeOffset? requestedFinishTime = _newOrder.RequestedFinishTime?.TruncateToSeconds();
        string sourceChannelId = _newOrder.SourceChannelId;
        string sourceChannelName = _newOrder.SourceChannelName;
        _order = new Order(_newOrder.Id, _newOrder.Name, _context.Created, _context.Received,
            _newOrder.ChannelNumber, _newOrder.ChannelName, sourceChannelId, sourceChannelName, _newOrder.DestinationNumber, _newOrder.DestinationName, _newOrder.SourceDeviceId,
            _newOrder.SourceId, _newOrder.IntegrationOrderId, _newOrder.Employee, _newOrder.Phone, requestedFinishTime,
            _newOrder.SendGuestNotifications, _newOrder.Table, _newOrder.ExtendedData, _newOrder.Application, _newOrder.Priority,
            _newOrder.EarlyThreshold, _newOrder.TargetThreshold, _newOrder.LateThreshold, _newOrder.WasAdvanceOrder, ConvertAutomation(_newOrder.Automation));
        SetTiming();
        NewItemContext context = new(_order, _context.Version, _stationReroutes, _makeItemsByStation,
            _expoOrderByStation, _fulfillmentOrderByStation, _workflows, new StationIdProvider(_newOrder.StationIds));
        // Items are converted in command order, so the order of station containers and make lists
        // follows it.
        foreach (Commands.OrderAddCommand.Item item in _newOrder.Items)
        {
            // The generator gets the item's Ignored flag and the shared counter; the result
            // becomes the item's number, which its modifiers share.
            int itemNumber = _itemNumberGenerator.Execute(item.Ignored, ref _itemNumber);
            IOrderItemInternal orderItem = ConvertItem(item, itemNumber, context);
            _order.AddItem(orderItem);
        }
    }

    private static IOrderAutomation? ConvertAutomation(Commands.OrderAddCommand.OrderAutomation? automation) =>
        automation is null
            ? null
            : new OrderAutomation(automation.ReleaseTime, automation.ReadyTime, automation.FinishTime, automation.FulfillTime);

    private IOrderItemInternal ConvertItem(Commands.OrderAddCommand.Item item, int itemNumber, NewItemContext context)
    {
        INewItemConverter converter = _itemConverterFactory.CreateConverter(item, itemNumber, context);
        return converter.Execute();
    }

    /// <summary>
    /// Rank and expected times are set only when the command has timing; Release, Start and Finish
    /// must then be present, with Start and Finish as seconds after release.
    /// </summary>
    private void SetTiming()
    {
        if (_newOrder.Timing == null)
            return;
        DateTimeOffset release = _newOrder.Timing.Release!.Value;
        _order.SetRank(_newOrder.Timing.Rank, _context.Created, _context.Received);
        _order.SetExpectedTimes(release, release.AddSeconds(_newOrder.Timing.Start!.Value), release.AddSeconds(_newOrder.Timing.Finish!.Value), _context.Created, _context.Received);
    }
}
