/*
 * Adds a fulfillment batch to an expo order: the validator fetches the order, and the fulfillment
 * batch handler adds the command's items under the command's id.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

//------------------------------------------------------------------------------
// No interfaces since internal to the library.
#pragma warning disable CA1812

internal class FulfillmentBatchAddCommandHandler : CommandHandler<FulfillmentBatchAddCommand>
{
    private readonly IFulfillmentBatchHandler _fulfillmentBatchHandler;
    private readonly ICommandHandlerValidator _validator;

    public FulfillmentBatchAddCommandHandler(IFulfillmentBatchHandler fulfillmentBatchHandler, ICommandHandlerValidator validator)
    {
        _fulfillmentBatchHandler = fulfillmentBatchHandler;
        _validator = validator;
    }

    //--------------------------------------------------------------------------

    protected override void HandleCommand(FulfillmentBatchAddCommand command, IStateInternal state, ICommandContext context)
    {
        // Falls back to Order when ExpoOrder is Guid.Empty.
        var orderId = command.ExpoOrder == Guid.Empty ? command.Order : command.ExpoOrder;
        var expoOrder = _validator.GetValidExpoOrder(command.Station, orderId);

        // The batch takes the command's Id and its creation time, not its receipt time.
        _fulfillmentBatchHandler.Add(expoOrder, command.Items, command.Id, context.Created);
    }
}
