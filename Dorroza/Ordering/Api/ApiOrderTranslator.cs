using Dorroza.Api.Order;
using Dorroza.Ordering.Persistence;
using Dorroza.Ordering.Resolver;
using Dorroza.Settings.Site;
using Dorroza.State;
using Dorroza.State.Services;
using Dorroza.Text.Json;
using NewOrder = Dorroza.State.Services.NewOrder;
using OrderItem = Dorroza.Api.Order.OrderItem;

namespace Dorroza.Ordering.Api;

/// <summary>
/// Turns API orders into state orders, resolving channel, destination, items, workflows and the
/// rest against the settings, and moves state orders in and out of persistence.
/// </summary>
internal class ApiOrderTranslator(
    IChannelResolver channelResolver,
    IDestinationResolver destinationResolver,
    IItemResolver itemResolver,
    IItemFormatResolver itemFormatResolver,
    IKeyIngredientsResolver keyIngredientsResolver,
    IServiceItemsResolver serviceItemsResolver,
    IWorkflowResolver workflowResolver,
    IAutomationTranslator automationTranslator,
    IJsonSerializer jsonSerializer) : IApiOrderTranslator
{
    private readonly IAutomationTranslator _automationTranslator = automationTranslator;
    private readonly IChannelResolver _channelResolver = channelResolver;
    private readonly IDestinationResolver _destinationResolver = destinationResolver;
    private readonly IItemFormatResolver _itemFormatResolver = itemFormatResolver;
    private readonly IItemResolver _itemResolver = itemResolver;
    private readonly IJsonSerializer _jsonSerializer = jsonSerializer;
    private readonly IKeyIngredientsResolver _keyIngredientsResolver = keyIngredientsResolver;
    private readonly IServiceItemsResolver _serviceItemsResolver = serviceItemsResolver;
    private readonly IWorkflowResolver _workflowResolver = workflowResolver;

    /// <inheritdoc />
    public NewOrder FromPersistence(OrderInfo orderInfo)
        => _jsonSerializer.Deserialize<NewOrder>(orderInfo.Details, JsonSerializerOptionsCache.Default);

    /// <summary>
    /// The display name of the matched settings item, or the name the source sent.
    /// </summary>
    public string? GetName(string source, Item? item)
        => string.IsNullOrEmpty(item?.DisplayName) ? source : item.DisplayName;

    /// <inheritdoc />
    public Dorroza.Api.Order.Order ToApi(IOrder order)
    {
        return new()
        {
            Application = order.Application,
            CanceledTime = order.CanceledTime,
            ChannelName = order.ChannelName,
            ChannelNumber = order.ChannelNumber,
            DestinationName = order.DestinationName,
            DestinationNumber = order.DestinationNumber,
            EarlyThreshold = order.EarlyThreshold,
            Employee = order.Employee,
            ExpectedFinishTime = order.ExpectedFinishTime,
            ExtendedData = order.ExtendedData?.ToDictionary() ?? [],
            FinishedTime = order.FinishedTime,
            FulfilledTime = order.FulfilledTime,
            Id = order.Id,
            InitialExpectedFinishTime = order.InitialExpectedFinishTime,
            Items = [.. order.Items.Select(ToApi)],
            LateThreshold = order.LateThreshold,
            ManuallyReleased = order.ManuallyReleased,
            Name = order.Name,
            Phone = order.Phone,
            Priority = order.Priority,
            ReadyTime = order.ReadyTime,
            ReceivedTime = order.Created,
            ReleasedTime = order.ReleasedTime,
            RequestedFinishTime = order.RequestedFinishTime,
            SendGuestNotifications = order.SendGuestNotifications,
            SourceChannelId = order.SourceChannelId,
            SourceChannelName = order.SourceChannelName,
            SourceDeviceId = order.SourceDeviceId,
            SourceId = order.SourceId,
            StartedTime = order.StartedTime,
            Status = order.CanceledTime != null ? OrderStatus.Canceled
                : order.FinishedTime != null ? OrderStatus.Finished
                : order.ReadyTime != null ? OrderStatus.Ready
                : order.StartedTime != null ? OrderStatus.Started
                : OrderStatus.Received,
            Table = order.Table,
            TargetThreshold = order.TargetThreshold,
            UpdatedTime = order.ChangedTime
        };
    }

    /// <inheritdoc />
    public OrderInfo ToPersistence(NewOrder order)
    {
        return new()
        {
            Id = order.Id,
            Details = _jsonSerializer.Serialize(order, JsonSerializerOptionsCache.Default)
        };
    }

    /// <inheritdoc />
    public NewOrder ToState(NewOrderInternal order, Guid id, Guid application, bool wasAdvanceOrder = false)
    {
        var channel = _channelResolver.Resolve(order.SourceChannelName, order.SourceChannelId);
        var destination = _destinationResolver.Resolve(order.SourceChannelName, channel.Destination);

        var newOrder = new NewOrder
        {
            Application = application,
            ChannelName = channel.Name,
            ChannelNumber = channel.Number,
            DestinationName = destination?.Name,
            DestinationNumber = destination?.Number,
            Employee = order.Employee,
            ExtendedData = order.ExtendedData,
            Id = id,
            IntegrationOrderId = order.IntegrationOrderId,
            Items = [.. order.Items.Select(i => ToState(i, destination?.Number))],
            Name = order.Name,
            Phone = order.Phone,
            RequestedTime = order.RequestedTime,
            SendGuestNotifications = order.SendGuestNotifications,
            SourceChannelId = order.SourceChannelId,
            SourceChannelName = order.SourceChannelName,
            SourceDeviceId = order.SourceDeviceId,
            SourceId = order.SourceId,
            Table = order.Table,
            WasAdvanceOrder = wasAdvanceOrder
        };

        if (order.Automation != null)
            _automationTranslator.Translate(order.Automation, newOrder);

        return newOrder;
    }

    /// <inheritdoc />
    public NewOrder ToState(OrderInfo order)
        => _jsonSerializer.Deserialize<NewOrder>(order.Details, JsonSerializerOptionsCache.Default);

    private static OrderItem ToApi(IOrderItem item)
    {
        return new()
        {
            CanceledTime = item.CanceledTime,
            ExcludedFromTiming = item.ExcludeFromTimingSync,
            FinishedTime = item.FinishedTime,
            Guest = item.Guest,
            Id = item.Id,
            Ignored = item.Ignored,
            Item = item.Item,
            ManuallyReleased = item.ManuallyReleased,
            Modifiers = item.Modifiers.Count == 0 ? null : [.. item.Modifiers.Select(ToApiModifier)],
            Name = item.Name,
            Notes = item.Notes,
            Price = item.Price,
            Quantity = item.Quantity,
            ReleasedTime = item.ReleasedTime,
            SourceGroupId = item.SourceGroupId,
            SourceId = item.SourceId,
            StartedTime = item.StartedTime,
            WorkflowMatched = item.WorkflowMatched,
            WorkflowNumber = item.WorkflowNumber
        };
    }

    private static OrderItemModifier ToApiModifier(IOrderItem modifier)
    {
        return new()
        {
            Id = modifier.Id,
            Item = modifier.Item,
            Modifiers = modifier.Modifiers.Count == 0 ? null : [.. modifier.Modifiers.Select(ToApiModifier)],
            Name = modifier.Name,
            Price = modifier.Price,
            Quantity = modifier.Quantity,
            SourceGroupId = modifier.SourceGroupId,
            SourceId = modifier.SourceId,
            WorkflowMatched = modifier.WorkflowMatched,
            WorkflowNumber = modifier.WorkflowNumber
        };
    }

    /// <summary>
    /// Resolves one item, then its modifiers under the workflow the item was given.
    /// </summary>
    private NewItem ToState(NewOrderItem item, int? destination)
    {
        var newItem = ToState(item.Name, item.SourceId, item.SourceGroupId, item.Price, item.Quantity, null, destination, item.Modifiers);
        newItem.Guest = item.Guest;
        newItem.Notes = item.Notes;
        newItem.Ignored |= item.Ignore;
        return newItem;
    }

    private NewItem ToState(string name, string? sourceId, string? sourceGroupId, decimal price, int quantity, int? parentWorkflow, int? destination, List<NewOrderItemModifier>? modifiers)
    {
        var settingsItem = _itemResolver.Resolve(name, sourceId);
        var itemNumber = settingsItem?.Number;
        var workflow = _workflowResolver.Resolve(name, sourceId, sourceGroupId, itemNumber, parentWorkflow, destination);

        return new NewItem
        {
            Ignored = workflow?.ItemIgnored ?? false,
            Item = itemNumber,
            ItemFormats = _itemFormatResolver.Resolve(name, sourceId, sourceGroupId, itemNumber),
            KeyIngredients = _keyIngredientsResolver.Resolve(name, sourceId, sourceGroupId, itemNumber),
            Modifiers = modifiers?
                .Select(m => ToState(m.Name, m.SourceId, m.SourceGroupId, m.Price, m.Quantity, workflow?.Workflow, destination, m.Modifiers))
                .ToList(),
            Name = GetName(name, settingsItem)!,
            Price = price,
            Quantity = quantity,
            ServiceItems = _serviceItemsResolver.Resolve(name, sourceId, sourceGroupId, itemNumber, destination),
            SourceGroupId = sourceGroupId,
            SourceId = sourceId,
            Workflow = workflow?.Workflow,
            WorkflowMatched = workflow?.WorkflowMatched ?? false
        };
    }
}
