#nullable enable
using Dorroza.Logging;
using Dorroza.Ordering.Api;
using Dorroza.Ordering.Persistence;
using Dorroza.State.Services;
using Dorroza.Threading;
using Dorroza.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Dorroza.Ordering;

/// <summary>
/// Order recovery service implementation.
/// </summary>
internal class OrderRecoveryService : IOrderRecoveryService
{
    private readonly IBackgrounder _backgrounder;
    private readonly ILogger _logger;
    private readonly IApiOrderTranslator _orderTranslator;
    private readonly IOrderingRepository _repository;
    private readonly IStateService _stateService;
    private readonly ITaskStatics _taskStatics;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="repository">The order repository.</param>
    /// <param name="stateService">The state service.</param>
    /// <param name="orderTranslator">The order translator.</param>
    /// <param name="backgrounderFactory">The background factory.</param>
    /// <param name="taskStatics">The task statics.</param>
    /// <param name="logger">The logger.</param>
    public OrderRecoveryService(
        IOrderingRepository repository,
        IStateService stateService,
        IApiOrderTranslator orderTranslator,
        IBackgrounderFactory backgrounderFactory,
        ITaskStatics taskStatics,
        ILogger<OrderRecoveryService> logger)
    {
        // Create background task.
        _backgrounder = backgrounderFactory.Create(RunAsync, logger);

        _logger = logger;
        _orderTranslator = orderTranslator;
        _repository = repository;
        _stateService = stateService;
        _taskStatics = taskStatics;
    }

    /// <inheritdoc/>
    public event Action<Dorroza.State.Services.NewOrder>? OrderAcceptanceFailed;

    /// <inheritdoc/>
    public void Start()
    {
        _backgrounder.Start();
    }

    /// <inheritdoc/>
    public void Stop()
    {
        _backgrounder.Stop();
    }

    /// <summary>
    /// Raises the event the an order failed to be accepted.
    /// </summary>
    /// <param name="orderInfo">The order information.</param>
    private void RaiseOrderAcceptanceFailed(OrderInfo orderInfo)
    {
        // Determine if anything is registered to this event.
        var orderFailed = OrderAcceptanceFailed;

        if (orderFailed is not null)
        {
            _logger.LogDebug(
                "Raising OrderAcceptanceFailed event for order id {Id}.",
                orderInfo.Id);

            // Raise the action that the order failed (synchronously).
            var failedOrder = _orderTranslator.FromPersistence(orderInfo);
            // The handler runs synchronously on the recovery task, so an exception it throws
            // escapes from RecoverAsync.
            orderFailed(failedOrder);
        }
    }

    /// <summary>
    /// Recovers a single order.
    /// </summary>
    /// <param name="orderInfo">The order to recover.</param>
    /// <returns>The task to perform the recovery.</returns>
    private async Task RecoverAsync(OrderInfo orderInfo)
    {
        // Convert the persisted order into an Service order for submission.
        var order = _orderTranslator.ToState(orderInfo);

        // Verify we haven't tried recovering this particular order.
        if (orderInfo.Attempts > 1)
        {
            // Abandon this order.
            _logger.LogAndReportError("Abandoning order id {Id} for {Name} due to repeated failed attempts processing.",
                order.Id,
                order.Name);

            // Notify of order failed.
            RaiseOrderAcceptanceFailed(orderInfo);

            // Delete from persistence.
            await _repository.DeleteOrderAsync(order.Id);

            return;
        }

        _logger.LogInformation("Recovering order id {Id} for {Name}.",
            order.Id,
            order.Name);

        // Increment attempts.
        orderInfo.Attempts++;

        // Update the order metadata for attempts.
        await _repository.UpdateOrderAsync(orderInfo);

        try
        {
            // If this is test injected source id (with add failure)
            if (order.SourceId == "Test-Add-Hang-Fail")
            {
                // Simulate an add failure.
                throw new Test.TestException("Order recovery test add failure.");
            }

            // If this is test injected source id (hang)
            if (order.SourceId == "Test-Add-Hang")
            {
                // Restore to correct source id.
                order.SourceId = null;
            }

            // Submit the order to the state service.
            await _stateService.AddOrderAsync(order);
        }
        catch
        {
            // Report the failure to acquire this order.
            RaiseOrderAcceptanceFailed(orderInfo);
            // The rethrow ends the loop in RunAsync, so orders after this one stay in persistence
            // until the next run.
            throw;
        }
        finally
        {
            // Remove the order from persistence.
            await _repository.DeleteOrderAsync(order.Id);
        }
    }

    /// <summary>
    /// Runs the order recovery service task.
    /// </summary>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>The task to perform the recovery.</returns>
    internal async Task RunAsync(CancellationToken cancellationToken)
    {
        // Every exception is logged here and not rethrown, so a failure never faults the
        // background task.
        try
        {
            // Get all currently persisted orders.
            var persistedOrders = await _repository.GetOrdersAsync(cancellationToken);

            var count = persistedOrders.Count;

            // Exit early if nothing to recover.
            if (count == 0)
            {
                // An empty store ends the run without logging anything.
                return;
            }

            _logger.LogInformation("Found {Count} orders to recover.", count);

            // Submit each order that we recovered.
            foreach (var orderInfo in persistedOrders)
            {
                await RecoverAsync(orderInfo);
            }
        }
        catch (Exception ex)
        {
            // Catch all exceptions.
            _logger.LogAndReportCritical(ex,
                "Unexpected exception in order recovery processing.");
        }
    }
}
