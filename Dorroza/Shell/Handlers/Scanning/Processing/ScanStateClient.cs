/*
 * Carries out scan actions against shared state. Each action first returns success at once if the
 * item or order is already in the target state. Otherwise it sends a request through the state
 * service and, except when finishing a make item, waits with a 5000 limit for the local object to
 * show the change. A StateException from the request becomes an error result holding the exception
 * message. The lookup helpers read an order item's workflow steps to find its expo item and its
 * unfinished make items.
 */
using Dorroza.State;
using Dorroza.State.Services;
using Microsoft.Extensions.Logging;

namespace Dorroza.Shell.Handlers.Scanning.Processing;
internal sealed class ScanStateClient(
    IState state,
    IStateService stateService,
    IFinishExpoOrderHandler finishExpoOrderHandler,
    ILogger<ScanStateClient> logger) : IScanStateClient
{
    /// <summary>
    /// Returns the station item of the first expo step, cast directly, so a station item of another
    /// type throws InvalidCastException. Returns null when no step is expo.
    /// </summary>
    public IExpoItem? GetExpoItem(IOrderItem item)
    {
        foreach (var step in item.Workflow.Steps)
        {
            if (step.StationType == StationType.Expo)
            {
                return (IExpoItem)step.StationItem;
            }
        }

        return null;
    }

    /// <summary>
    /// Collects make-step items whose status is not Finished, in step order. Unlike
    /// MakeItemFinished, this checks every make step, not only the last one.
    /// </summary>
    public List<IMakeItem> GetMakeItems(IOrderItem item)
    {
        var makeItems = new List<IMakeItem>();

        foreach (var step in item.Workflow.Steps)
        {
            if (step.StationType == StationType.Make)
            {
                var makeItem = (IMakeItem)step.StationItem;

                if (makeItem.Status != Status.Finished)
                {
                    makeItems.Add(makeItem);
                }
            }
        }

        return makeItems;
    }

    public async Task<ScanResult> ApproveItemAsync(IExpoItem expoItem)
    {
        // Approval is read from the linked order item's review status, not from the expo item
        // itself.
        if (expoItem.OrderItem.OrderItemReview.Status == OrderItemReviewStatus.Approved)
        {
            return new ScanResult(ScanResultStatus.Success);
        }

        var approveExpoItem = new Dorroza.State.Services.ExpoItem
        {
            ExpoOrder = expoItem.ExpoOrder.Id,
            Item = expoItem.Id,
            Order = expoItem.Order,
            Station = expoItem.Station,
        };

        try
        {
            await stateService.ApproveExpoItemReviewAsync(approveExpoItem);
            // Waits, up to the 5000 limit, for the locally seen review status to become Approved
            // before reporting success.
            await state.WaitForConditionAsync(() => expoItem.OrderItem.OrderItemReview.Status == OrderItemReviewStatus.Approved, 5000);
        }
        catch (StateException ex)
        {
            logger.LogDebug("QR code item could not be approved {Message}", ex.Message);
            return new ScanResult(ScanResultStatus.Error, ex.Message);
        }

        return new ScanResult(ScanResultStatus.Success);
    }

    public async Task<ScanResult> ReleaseItemAsync(IMakeItem makeItem)
    {
        if (makeItem.IsReleased)
        {
            return new ScanResult(ScanResultStatus.Success);
        }

        var release = new Dorroza.State.Services.ReleaseMakeItem
        {
            Station = makeItem.Station,
            Item = makeItem.Id,
        };

        try
        {
            await stateService.ReleaseMakeItemAsync(release);
            await state.WaitForConditionAsync(() => makeItem.IsReleased, 5000);
        }
        catch (StateException ex)
        {
            logger.LogDebug("QR code item could not be released {Message}", ex.Message);
            return new ScanResult(ScanResultStatus.Error, ex.Message);
        }
        return new ScanResult(ScanResultStatus.Success);
    }

    public async Task<ScanResult> StartItemAsync(IMakeItem makeItem)
    {
        if (makeItem.IsStarted)
        {
            return new ScanResult(ScanResultStatus.Success);
        }

        var start = new Dorroza.State.Services.StartMakeItem
        {
            Station = makeItem.Station,
            Item = makeItem.Id,
        };

        try
        {
            await stateService.StartMakeItemAsync(start);
            await state.WaitForConditionAsync(() => makeItem.IsStarted, 5000);
        }
        catch (StateException ex)
        {
            logger.LogDebug("QR code item could not be started {Message}", ex.Message);
            return new ScanResult(ScanResultStatus.Error, ex.Message);
        }
        return new ScanResult(ScanResultStatus.Success);
    }

    public async Task<ScanResult> FinishItemAsync(IMakeItem makeItem)
    {
        if (makeItem.IsFinished)
        {
            return new ScanResult(ScanResultStatus.Success);
        }

        var finish = new Dorroza.State.Services.FinishMakeItem
        {
            Station = makeItem.Station,
            Item = makeItem.Id,
        };

        try
        {
            // Unlike the other actions, finishing a make item does not wait for local state to
            // update.
            await stateService.FinishMakeItemAsync(finish);
        }
        catch (StateException ex)
        {
            logger.LogDebug("QR code item could not be finished {Message}", ex.Message);
            return new ScanResult(ScanResultStatus.Error, ex.Message);
        }
        return new ScanResult(ScanResultStatus.Success);
    }

    public async Task<ScanResult> FinishOrderAsync(IExpoOrder expoOrder)
    {
        if (expoOrder.IsFinished)
        {
            return new ScanResult(ScanResultStatus.Success);
        }

        // The handler reports failure by returning false, which becomes an OrderNotFinished error;
        // exceptions from the handler are not caught here.
        if (!await finishExpoOrderHandler.ExecuteAsync(expoOrder, true))
        {
            return new ScanResult(ScanResultStatus.Error, Resources.OrderNotFinished);
        }
        // This wait sits outside any try block, so a StateException from it reaches the caller.
        await state.WaitForConditionAsync(() => expoOrder.IsFinished, 5000);

        return new ScanResult(ScanResultStatus.Success, Resources.OrderFinished);
    }

    public async Task<ScanResult> FulfillOrderAsync(IFulfillmentOrder fulfillmentOrder)
    {
        if (fulfillmentOrder.IsFulfilled)
        {
            // The already-fulfilled shortcut returns no message, while a fulfillment made here
            // returns OrderFulfilled.
            return new ScanResult(ScanResultStatus.Success);
        }

        // The request pairs the fulfillment order's own id and station with the parent order's id.
        var fulfillOrder = new Dorroza.State.Services.FulfillmentOrder
        {
            Id = fulfillmentOrder.Id,
            Station = fulfillmentOrder.Station,
            Order = fulfillmentOrder.Order.Id,
        };

        try
        {
            await stateService.FulfillFulfillmentOrderAsync(fulfillOrder);
            await state.WaitForConditionAsync(() => fulfillmentOrder.IsFulfilled, 5000);
        }
        catch (StateException ex)
        {
            logger.LogDebug("QR code order could not be fulfilled {Message}", ex.Message);
            return new ScanResult(ScanResultStatus.Error, ex.Message);
        }

        return new ScanResult(ScanResultStatus.Success, Resources.OrderFulfilled);
    }

    public async Task<ScanResult> ReadyOrderAsync(IOrder order)
    {
        if (order.IsReady)
        {
            return new ScanResult(ScanResultStatus.Success);
        }

        // Only the order id is sent.
        var o = new Dorroza.State.Services.Order
        {
            Id = order.Id,
        };

        try
        {
            await stateService.ReadyOrderAsync(o);
            await state.WaitForConditionAsync(() => order.IsReady, 5000);
        }
        catch (StateException ex)
        {
            logger.LogDebug("QR code order could not be readied {Message}", ex.Message);
            return new ScanResult(ScanResultStatus.Error, ex.Message);
        }

        return new ScanResult(ScanResultStatus.Success, Resources.OrderReadied);
    }
}
