/*
 * Contract for looking up state objects by id in a given IState, with one method per object kind.
 * Five of the six lookups also take a station, and GetValidOrder takes only the order id. The
 * batch and expo item lookups also take the expo order id.
 */
#nullable enable
namespace Dorroza.State.Services.Validation;

internal interface IValidationHelper
{
    IExpoItem GetValidExpoItem(
        int station,
        Guid expoOrder,
        Guid item,
        IState state);

    IExpoOrder GetValidExpoOrder(
        int station,
        Guid expoOrder,
        IState state);

    IFulfillmentBatch GetValidFulfillmentBatch(
        int station,
        Guid expoOrder,
        Guid fulfillmentBatchId,
        IState state);

    IFulfillmentOrder GetValidFulfillmentOrder(
        int station,
        Guid fulfillmentOrder,
        IState state);

    IMakeItem GetValidMakeItem(
        int station,
        Guid item,
        IState state);

    IOrder GetValidOrder(
        Guid order,
        IState state);
}
