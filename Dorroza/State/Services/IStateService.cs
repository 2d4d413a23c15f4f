/*
 * Public command surface for state: each asynchronous method takes a model describing one action
 * on orders, make items, expo items and orders, fulfillment orders and batches, stations or guest
 * messages. LocalStatePurging is a Func returning Task, so subscribers hand back work that can be
 * awaited.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.State.Services;

public interface IStateService
{
    event Func<Task> LocalStatePurging;

    Task AcknowledgeRejectedMakeItemAsync(AcknowledgeRejectedMakeItem acknowledgeRejectedMakeItem);

    Task AddFulfillmentBatchAsync(AddFulfillmentBatch model);

    Task AddGuestMessageSendAsync(GuestMessageSend guestMessageSend);

    Task AddOrderAsync(NewOrder order);

    Task ApproveExpoItemReviewAsync(ExpoItem expoItem);

    Task CancelExpoItemAsync(ExpoItem expoItem);

    Task CancelMakeItemAsync(CancelMakeItem item);

    Task CancelOrderAsync(CancelOrder order);

    Task ClearExpoItemReviewAsync(ExpoItem expoItem);

    Task CloseStationAsync(CloseStation closeStation);

    Task FailExpoItemReviewAsync(ExpoItemReject failReviewExpoItem);

    Task FinishExpoOrderAsync(ExpoOrder order);

    Task FinishMakeItemAsync(FinishMakeItem item);

    Task FulfillFulfillmentOrderAsync(FulfillmentOrder order);

    /// <summary>
    /// The only synchronous member; returns the day part as an int, or null.
    /// </summary>
    int? GetDayPart();

    Task OpenStationAsync(OpenStation openStation);

    Task PrintExpoOrderAsync(ExpoOrder order);

    Task PrintMakeItemAsync(PrintMakeItem item);

    /// <summary>
    /// The only command that takes a cancellation token.
    /// </summary>
    Task PurgeLocalStateAsync(CancellationToken cancellationToken);

    Task ReadyOrderAsync(Order order);

    Task RecallExpoOrderAsync(ExpoOrder order);

    Task RecallFulfillmentOrderAsync(FulfillmentOrder order);

    Task RecallMakeItemAsync(RecallItem item);

    Task ReleaseExpoOrderAsync(ReleaseExpoOrder order);

    Task ReleaseMakeItemAsync(ReleaseMakeItem item);

    Task RemoveFulfillmentBatchAsync(RemoveFulfillmentBatch batch);

    Task StartMakeItemAsync(StartMakeItem item);

    Task UpdateOrderAsync(UpdateOrder update);
}
