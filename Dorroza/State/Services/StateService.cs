using Dorroza.Logging;
using Dorroza.State.Persistence;
using Dorroza.State.Services.Monitoring.CapacitySchedules;
using Dorroza.State.Services.Tasks;
using Dorroza.Settings;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services;

/// <summary>
/// Provides methods for managing the state of a service.
/// </summary>
internal class StateService : IStateServiceInternal, IStateService
{
    /// <summary>
    /// Each public action below builds a new task object per call, passing the service provider and
    /// logger. Nothing is kept between calls.
    /// </summary>
    private readonly ICapacityOverrideCalculator _capacityOverrideCalculator;
    private readonly ILogger _logger;
    private readonly IStateRepository _repository;
    private readonly IState _state;
    private readonly IServiceProvider _serviceProvider;
    private readonly ISettingsService _settingsService;

    /// <summary>
    /// Initializes a new instance of the <see cref="StateService"/> class.
    /// </summary>
    /// <param name="repository">The repository used for data access.</param>
    /// <param name="state">The state used by the application.</param>
    /// <param name="settingsService">Sevice to repository device settings.</param>
    /// <param name="capacityOverrideCalculator">The calculator for station capacity overrides.</param>
    /// <param name="serviceProvider">The service provider.</param>
    /// <param name="logger">The logger used for logging.</param>
    public StateService(
        IStateRepository repository,
        IState state,
        ISettingsService settingsService,
        ICapacityOverrideCalculator capacityOverrideCalculator,
        IServiceProvider serviceProvider,
        ILogger<StateService> logger
    )
    {
        _capacityOverrideCalculator = capacityOverrideCalculator;
        _logger = logger;
        _repository = repository;
        _state = state;
        _serviceProvider = serviceProvider;
        _settingsService = settingsService;
    }

    /// <summary>
    /// Signals when local state is to be purged.
    /// </summary>
    public event Func<Task>? LocalStatePurging;

    /// <summary>
    /// Acknowledges a rejected make item.
    /// </summary>
    /// <param name="acknowledgeRejectedMakeItem">The acknowledge rejected make item object.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public Task AcknowledgeRejectedMakeItemAsync(AcknowledgeRejectedMakeItem acknowledgeRejectedMakeItem) =>
        new MakeItemAcknowledgeRejectionTask(acknowledgeRejectedMakeItem, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Adds a new fulfillment batch.
    /// </summary>
    /// <param name="model">The new fulfillment batch.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public async Task AddFulfillmentBatchAsync(AddFulfillmentBatch model) =>
        await new FulfillmentBatchAddTask(model, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Asynchronously adds a new guest message send event to the queue.
    /// </summary>
    /// <param name="guestMessageSend">The guest message send event.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public Task AddGuestMessageSendAsync(GuestMessageSend guestMessageSend) =>
        new GuestMessageSendAddTask(guestMessageSend, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Adds an order to the state service.
    /// </summary>
    /// <param name="order">The order to be added.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public async Task AddOrderAsync(NewOrder order) =>
        await new Tasks.OrderAddTask.Task(order, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Approves an expo item review.
    /// </summary>
    /// <param name="expoItem">The expo item to be approved.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public Task ApproveExpoItemReviewAsync(ExpoItem expoItem) =>
        new ExpoItemApproveTask(expoItem, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Cancels an expo item.
    /// </summary>
    /// <param name="expoItem">The expo item to be cancelled.</param>
    /// <returns>A task representing the asynchronous cancellation operation.</returns>
    public Task CancelExpoItemAsync(ExpoItem expoItem) =>
        new ExpoItemCancelTask(expoItem, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Cancels a make item.
    /// </summary>
    /// <param name="item">The item to be canceled.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public Task CancelMakeItemAsync(CancelMakeItem item) =>
        new MakeItemCancelTask(item, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Cancels an order.
    /// </summary>
    /// <param name="order">The order to be cancelled.</param>
    /// <returns>A task representing the asynchronous cancellation operation.</returns>
    public Task CancelOrderAsync(CancelOrder order) =>
        new OrderCancelTask(order, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Clears the review of an expo item.
    /// </summary>
    /// <param name="expoItem">The expo item whose review is cleared.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public Task ClearExpoItemReviewAsync(ExpoItem expoItem) =>
        new ExpoItemResetReviewTask(expoItem, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Closes a station that handles make items.
    /// </summary>
    /// <param name="closeStation">The close station object.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public Task CloseStationAsync(CloseStation closeStation) =>
        new StationCloseTask(closeStation, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Fails the review for an expo item.
    /// </summary>
    /// <param name="failReviewExpoItem">The expo item that failed the review.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public Task FailExpoItemReviewAsync(ExpoItemReject failReviewExpoItem) =>
        new ExpoItemRejectTask(failReviewExpoItem, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Finishes an expo order.
    /// </summary>
    /// <param name="order">The expo order to be finished.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public Task FinishExpoOrderAsync(ExpoOrder order) =>
        new ExpoOrderFinishTask(order, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Finishes a make item.
    /// </summary>
    /// <param name="item">The item to be finished.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public Task FinishMakeItemAsync(FinishMakeItem item) =>
        new MakeItemFinishTask(item, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Fulfills a fulfillment order.
    /// </summary>
    /// <param name="order">The fulfillment order to be fulfilled.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public Task FulfillFulfillmentOrderAsync(FulfillmentOrder order) =>
        new FulfillmentOrderFulfillTask(order, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Gets the day part.
    /// </summary>
    /// <returns>The day part.</returns>
    /// <remarks>
    /// When null, it indicates no day part is in effect.
    /// </remarks>
    public int? GetDayPart() => _state.DayPart;

    /// <summary>
    /// Opens a station that handles make items.
    /// </summary>
    /// <param name="openStation">The open station object.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public Task OpenStationAsync(OpenStation openStation) =>
        new StationOpenTask(openStation, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Prints an expo order.
    /// </summary>
    /// <param name="order">The expo order to be printed.</param>
    /// <returns>A task representing the asynchronous printing operation.</returns>
    public async Task PrintExpoOrderAsync(ExpoOrder order) =>
        await new ExpoOrderPrintTask(order, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Overrides the capacity of one or more stations.
    /// </summary>
    /// <param name="override">The override details.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public Task OverrideStationCapacityAsync(StationCapacityOverride @override) =>
        new StationCapacityOverrideTask(@override, _settingsService, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Prints a make item.
    /// </summary>
    /// <param name="item">The item to be printed.</param>
    /// <returns>A task representing the asynchronous print operation.</returns>
    public async Task PrintMakeItemAsync(PrintMakeItem item) =>
        await new MakeItemPrintTask(item, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Purges the local state asynchronously.
    /// </summary>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public async Task PurgeLocalStateAsync(CancellationToken cancellationToken)
    {
        // The delegate is copied before the null check so a concurrent unsubscribe cannot null it
        // in between. With several subscribers, invoking a multicast Func<Task> returns only the
        // last subscriber's Task, so only that one is awaited.
        var handler = LocalStatePurging;

        if (handler != null)
        {
            // A failing subscriber is logged and reported but never prevents the purge.
            try
            {
                await handler();
            }
            catch (Exception ex)
            {
                _logger.LogAndReportError(ex, "Unexpected exception reporting local state purging.");
            }
        }

        _logger.LogInformation("Purging local state.");

        // The deletion always runs, even when there are no subscribers or a subscriber threw.
        await _repository.DeleteAllStateAsync(cancellationToken);
    }

    /// <summary>
    /// Marks an order as ready.
    /// </summary>
    /// <param name="order">The order to be marked as ready.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public async Task ReadyOrderAsync(Order order) =>
        await new OrderReadyTask(order, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Recalls an expo order.
    /// </summary>
    /// <param name="order">The expo order to be recalled.</param>
    /// <returns>A task representing the asynchronous recall operation.</returns>
    public Task RecallExpoOrderAsync(ExpoOrder order) =>
        new ExpoOrderRecallTask(order, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Recalls a fulfillment order.
    /// </summary>
    /// <param name="order">The fulfillment order to be recalled.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public Task RecallFulfillmentOrderAsync(FulfillmentOrder order) =>
        new FulfillmentOrderRecallTask(order, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Recalls a make item.
    /// </summary>
    /// <param name="item">The make item to be recalled.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public Task RecallMakeItemAsync(RecallItem item) =>
        new MakeItemRecallTask(item, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Releases an expo order.
    /// </summary>
    /// <param name="order">The expo order to be released.</param>
    /// <returns>A task representing the asynchronous release operation.</returns>
    public async Task ReleaseExpoOrderAsync(ReleaseExpoOrder order) =>
        await new ExpoOrderReleaseTask(order, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Relases a make item.
    /// </summary>
    /// <param name="item">The item to be released.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public async Task ReleaseMakeItemAsync(ReleaseMakeItem item) =>
        await new MakeItemReleaseTask(item, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Removes a fulfillment batch.
    /// </summary>
    /// <param name="model">The fulfillment batch to remove.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public async Task RemoveFulfillmentBatchAsync(RemoveFulfillmentBatch model) =>
        await new FulfillmentBatchRemoveTask(model, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Sets the day part.
    /// </summary>
    /// <param name="dayPartSet">The new day part.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public async Task SetDayPartAsync(DayPartSet dayPartSet)
    {
        _logger.LogInformation("Setting a new day part with the following number: {DayPart}", dayPartSet.DayPart);

        // Unlike the other actions, this task also gets settings, state and the capacity
        // calculator, so that station capacity overrides can be recalculated for the new day part.
        await new DayPartSetTask(dayPartSet, _settingsService, _state, _capacityOverrideCalculator, _serviceProvider, _logger).ExecuteAsync();
    }

    /// <summary>
    /// Sets the timing for an order.
    /// </summary>
    /// <param name="orderTimingSet">The order timing to be set.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public async Task SetOrderTimingAsync(OrderTimingSet orderTimingSet) =>
        await new OrderTimingSetTask(orderTimingSet, _serviceProvider, _logger).ExecuteAsync();


    /// <summary>
    /// Starts a make item.
    /// </summary>
    /// <param name="item">The item to be started.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public Task StartMakeItemAsync(StartMakeItem item) =>
        new MakeItemStartTask(item, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Updates an order.
    /// </summary>
    /// <param name="update">The update order object.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public async Task UpdateOrderAsync(UpdateOrder update) =>
        await new OrderUpdateTask(update, _serviceProvider, _logger).ExecuteAsync();

    /// <summary>
    /// Updates the station information.
    /// </summary>
    /// <param name="station">The station information to update.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public async Task UpdateStationAsync(StationInfo station) =>
        await new StationUpdateTask(station, _serviceProvider, _logger).ExecuteAsync();

}
