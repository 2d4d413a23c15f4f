#nullable enable
using Dorroza.Api.Order;
using Dorroza.Communication.Server;
using Dorroza.Communication.Server.Notifications;
using Dorroza.Ingestion;
using Dorroza.Logging;
using Dorroza.Ordering.AdvanceOrders;
using Dorroza.Ordering.Api;
using Dorroza.Ordering.Persistence;
using Dorroza.Ordering.Resolver;
using Dorroza.Ordering.Tasks;
using Dorroza.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using AdvanceOrder = Dorroza.Ordering.AdvanceOrders.AdvanceOrder;

namespace Dorroza.Ordering;

/// <summary>
/// The internal implementation of the service API for ordering device services.
/// </summary>
/// <param name="taskFactory">The task factory.</param>
/// <param name="advanceOrderService">The advance order service.</param>
/// <param name="orderRecoveryService">The order recovery service.</param>
/// <param name="repository">The order repository.</param>
/// <param name="serverCommunication">The server communication service.</param>
/// <param name="taskStatics">The task statics.</param>
/// <param name="orderIgnoreResolver">The order ignore resolver.</param>
/// <param name="channelResolver">The channel resolver.</param>
/// <param name="serviceProvider">The service provider.</param>
/// <param name="apiOrderTranslator">An API order translator.</param>
/// <param name="logger">The logger.</param>
internal class OrderingService(
    IOrderTaskFactory taskFactory,
    IAdvanceOrderService advanceOrderService,
    IOrderRecoveryService orderRecoveryService,
    IOrderingRepository repository,
    IServerCommunication serverCommunication,
    ITaskStatics taskStatics,
    IOrderIgnoreResolver orderIgnoreResolver,
    IChannelResolver channelResolver,
    IServiceProvider serviceProvider,
    IApiOrderTranslator apiOrderTranslator,
    ILogger<OrderingService> logger)
    : IOrderingServiceInternal
{
    // private
    private readonly IAdvanceOrderService _advanceOrderService = advanceOrderService;
    private readonly IApiOrderTranslator _apiOrderTranslator = apiOrderTranslator;
    private readonly IChannelResolver _channelResolver = channelResolver;
    private readonly ILogger _logger = logger;
    private readonly IOrderIgnoreResolver _orderIgnoreResolver = orderIgnoreResolver;
    private readonly IOrderRecoveryService _orderRecoveryService = orderRecoveryService;
    private readonly IOrderingRepository _repository = repository;
    private readonly IServerCommunication _serverCommunication = serverCommunication;
    private readonly IServiceProvider _serviceProvider = serviceProvider;
    private readonly IOrderTaskFactory _taskFactory = taskFactory;
    private readonly ITaskStatics _taskStatics = taskStatics;

    /// <inheritdoc/>
    public event Action AdvanceOrdersChanged
    {
        // Subscriptions are forwarded directly to the advance order service, so this service keeps
        // no handler list of its own for this event.
        add => _advanceOrderService.AdvanceOrdersChanged += value;
        remove => _advanceOrderService.AdvanceOrdersChanged -= value;
    }

    /// <inheritdoc/>
    public event Action<Dorroza.State.Services.NewOrder>? OrderAcceptanceFailed;

    /// <inheritdoc/>
    public async Task AddOrderAsync(NewOrderInternal order, Guid application)
    {
        // Printer orders have no server id, so the task factory receives a null id.
        await AddOrderAsync(order, id: null, application: application, source: OrderSource.Printer);
    }

    /// <inheritdoc/>
    public async Task<Guid?> AddOrderAsync(NewOrderInternal order, Guid? id, Guid application, OrderSource source)
    {
        // Ignore the order if the source channel and source id match an ignored case.
        if (_orderIgnoreResolver.ShouldIgnore(order.SourceChannelName, order.SourceChannelId, application))
        {
            // A null return means the order was ignored and no task was created. The caller still
            // gets a normal completion, so a submit notification for an ignored order is
            // acknowledged.
            return null;
        }

        // Create add order task to ensure the order is properly added.
        var addTask = _taskFactory.CreateAdd(order, id, application, source);

        // Only OrderAcceptanceFailedException raises the failure event. Other exceptions propagate
        // without reporting it.
        try
        {
            // Execute the task.
            return await addTask.ExecuteAsync();
        }
        catch (OrderAcceptanceFailedException)
        {
            // Asynchronously report the order accepted failed event.
            RaiseOrderAcceptanceFailed(order, id, application);
            // The exception is still rethrown after the event is queued, so the notification
            // handler skips the acknowledgement and the server message is not confirmed.
            throw;
        }
    }

    /// <inheritdoc/>
    public async Task<bool> CancelOrderAsync(Guid order, Guid application)
    {
        // Create cancel order task.
        var task = _taskFactory.CreateCancel(order, application);

        // Execution and return result.
        return await task.ExecuteAsync();
    }

    /// <inheritdoc/>
    public async Task CancelAdvanceOrderAsync(Guid id)
    {
        await _advanceOrderService.CancelOrderAsync(id);
    }

    /// <inheritdoc/>
    public AdvanceOrder? GetAdvanceOrder(Guid id)
    {
        return _advanceOrderService.GetOrder(id);
    }

    /// <inheritdoc/>
    public List<AdvanceOrder> GetAdvanceOrders(bool receivedOnly = true)
    {
        return _advanceOrderService.GetOrders(receivedOnly);
    }

    /// <inheritdoc/>
    public int? GetDestination(string? sourceChannelName, string? sourceChannelId)
    {
        // Only the destination of the resolved channel is returned, and it may be null.
        return _channelResolver.Resolve(
            sourceChannelName, sourceChannelId).Destination;
    }

    /// <inheritdoc/>
    public async Task InitializeAsync(CancellationToken cancellationToken)
    {
        await _repository.InitializeAsync(cancellationToken);

        // Execute order recovery.
        _orderRecoveryService.OrderAcceptanceFailed += OrderRecoveryService_OrderAcceptanceFailed;
        _orderRecoveryService.Start();

        _advanceOrderService.Start();

        await _serviceProvider
            .GetRequiredService<IIngestionService>()
            .InitializeAsync(cancellationToken);

        // Subscriptions are made last, after recovery, advance orders and ingestion have started,
        // so that no notification arrives before those services run.
        _serverCommunication.SubscribeNotification<Dorroza.Api.Order.Notification.Site.CancelOrderMessage>(
            NotificationService_CancelOrder);

        _serverCommunication.SubscribeNotification<Dorroza.Api.Order.Notification.Site.SubmitOrderMessage>(
            NotificationService_SubmitOrder);

        _serverCommunication.SubscribeNotification<Dorroza.Api.Order.Notification.Site.UpdateOrderMessage>(
            NotificationService_UpdateOrder);

        // This line does no work. Every awaited step above has already finished.
        await Task.CompletedTask;
    }

    /// <summary>
    /// Handles the event that there was an error processing an order.
    /// </summary>
    /// <param name="newOrder">The order information.</param>
    private void OrderRecoveryService_OrderAcceptanceFailed(Dorroza.State.Services.NewOrder newOrder)
    {
        RaiseOrderAcceptanceFailed(newOrder);
    }

    /// <inheritdoc/>
    public async Task QueueAdvanceOrderAsync(Guid id)
    {
        await _advanceOrderService.QueueOrderAsync(id);
    }

    /// <inheritdoc/>
    public async Task TerminateAsync()
    {
        // Terminate service.
        await _serviceProvider
            .GetRequiredService<IIngestionService>()
            .TerminateAsync();

        _advanceOrderService.Stop();
        _orderRecoveryService.Stop();
        // The handler is detached only after Stop, so failures reported while recovery winds down
        // still reach this service.
        _orderRecoveryService.OrderAcceptanceFailed -= OrderRecoveryService_OrderAcceptanceFailed;

        // The repository is terminated last because the services stopped above may still read or
        // delete orders in it.
        await _repository.TerminateAsync();
    }

    /// <inheritdoc/>
    public async Task UpdateOrderAsync(Guid order, UpdateOrder update, Guid application)
    {
        // Create update order task.
        var task = _taskFactory.CreateUpdate(order, update, application);

        // Execution.
        await task.ExecuteAsync();
    }

    /// <summary>
    /// Event handler for new cancel order notifications from the remote application that were received
    /// from the server proxied.
    /// </summary>
    /// <param name="message">The message received.</param>
    /// <param name="context">The message context.</param>
    private void NotificationService_CancelOrder(
        Dorroza.Api.Order.Notification.Site.CancelOrderMessage message,
        IMessageContext context)
    {
        _logger.LogInformation(
            "Received cancel order notification for order {Order} from application {Application}.",
            message.Order,
            message.Application);

        // We run as a task here so that we can allow the original caller to return quickly
        // regardless of the amount of work taken to execute the cancel order task (client blocking forever).
        _taskStatics.Run(async () =>
        {
            // The acknowledgement follows the cancel, so a failed cancel is logged and never
            // acknowledged.
            try
            {
                // Cancel order.
                await CancelOrderAsync(message.Order, message.Application);

                // Acknowledge the message.
                await _serverCommunication.AcknowledgeNotificationAsync(
                    message, context);
            }
            catch (Exception ex)
            {
                _logger.LogAndReportError(ex,
                    "Unexpected error processing cancel order notification.");
            }

            return;
        });
    }
    
    /// <summary>
    /// Event handler for new submit order notifications from the remote application (e.g. websockets)
    /// that were received from the server proxied.
    /// </summary>
    /// <param name="message">The message received.</param>
    /// <param name="context">The message context.</param>
    private void NotificationService_SubmitOrder(
        Dorroza.Api.Order.Notification.Site.SubmitOrderMessage message,
        IMessageContext context)
    {
        _logger.LogInformation(
            "Received submit order notification for order {Order} from application {Application}.",
            message.Order.Name,
            message.Application);

        // We run as a task here so that we can allow the original caller to return quickly
        // regardless of the amount of work taken to execute the submit order task (client blocking forever).
        _taskStatics.Run(async () =>
        {
            // Determine is the order is stale.
            if (_orderIgnoreResolver.IsStale(message.Timestamp, message.Order.RequestedTime))
            {
                // A stale order is acknowledged without being added, so the server stops
                // redelivering it.
                _logger.LogWarning(
                    "Order ignored: Order {OrderId} ({OrderName}) is stale. Timestamp: {Timestamp}, RequestedTime: {RequestedTime}.",
                    message.Id,
                    message.Order.Name,
                    message.Timestamp,
                    message.Order.RequestedTime);

                // Acknowledge the message.
                await _serverCommunication.AcknowledgeNotificationAsync(
                    message, context);
            }
            else
            {
                // The acknowledgement is sent only after the add completes. A failed add leaves
                // the notification unacknowledged.
                try
                {
                    // Submit order.
                    await AddOrderAsync(message.Order, message.Id, message.Application, OrderSource.ServerApi);

                    // Acknowledge the message.
                    await _serverCommunication.AcknowledgeNotificationAsync(
                        message, context);
                }
                catch (Exception ex)
                {
                    _logger.LogAndReportError(
                        ex,
                        "Unexpected error processing submit order notification.");
                }
            }

            return;
        });
    }

    /// <summary>
    /// Event handler for new update order notifications.
    /// </summary>
    /// <param name="message">The message received.</param>
    /// <param name="context">The message context.</param>
    private void NotificationService_UpdateOrder(
        Dorroza.Api.Order.Notification.Site.UpdateOrderMessage message,
        IMessageContext context)
    {
        _logger.LogInformation(
            "Received update order notification for order {Order} from application {Application}.",
            message.Order,
            message.Application);

        // We run as a task here so that we can allow the original caller to return quickly
        // regardless of the amount of work taken to execute the update order task (client blocking forever).
        _taskStatics.Run(async () =>
        {
            // The acknowledgement follows the update, so a failed update is logged and never
            // acknowledged.
            try
            {
                // Update order.
                await UpdateOrderAsync(message.Order, message.UpdateOrder, message.Application);

                // Acknowledge the message (server).
                await _serverCommunication.AcknowledgeNotificationAsync(
                    message, context);
            }
            catch (Exception ex)
            {
                _logger.LogAndReportError(ex,
                    "Unexpected error processing update order notification.");
            }

            return;
        });
    }

    /// <summary>
    /// Raises the event the an order failed to be accepted.
    /// </summary>
    /// <param name="newOrder">The order.</param>
    /// <param name="id">The optional ID of the order.</param>
    /// <param name="application">The ID of the application.</param>
    private void RaiseOrderAcceptanceFailed(
        NewOrderInternal newOrder,
        Guid? id = null,
        Guid? application = null)
    {
        // Create order.
        var order = _apiOrderTranslator.ToState(
            order: newOrder,
            id: id ?? Guid.NewGuid(),
            application: application ?? Guid.Empty,
            wasAdvanceOrder: false);

        // Report the error.
        RaiseOrderAcceptanceFailed(order);
    }

    /// <summary>
    /// Raises the event the an order failed to be accepted.
    /// </summary>
    /// <param name="newOrder">The order.</param>
    private void RaiseOrderAcceptanceFailed(Dorroza.State.Services.NewOrder newOrder)
    {
        // Report the error asynchronously.
        var orderFailed = OrderAcceptanceFailed;

        // The delegate is copied into a local first, so a handler removed on another thread cannot
        // turn the invocation into a null call.
        if (orderFailed is not null)
        {
            // Handlers run on a separate task, so a slow or throwing subscriber cannot delay or
            // break the add path that reported the failure.
            _taskStatics.Run(() =>
            {
                try
                {
                    // Only the exception from a handler is contained here. Other handlers in the
                    // same delegate after a throwing one are not invoked.
                    orderFailed(newOrder);
                }
                catch (Exception ex)
                {
                    _logger.LogAndReportError(ex,
                        "Unexpected exception reporting order acceptance failure.");
                }

                return;
            });
        }
    }
}
