/*
 * Rejects the review of one expo item: resolves the order id, fetches the item through the
 * validator and hands it to the review status handler with the station and optional reason.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

//------------------------------------------------------------------------------
// No interfaces since internal to the library.
#pragma warning disable CA1812

internal class ExpoItemRejectCommandHandler : CommandHandler<ExpoItemRejectCommand>
{
    private readonly IReviewStatusHandler _reviewStatus;
    private readonly ICommandHandlerValidator _validator;

    public ExpoItemRejectCommandHandler(ICommandHandlerValidator validator, IReviewStatusHandler reviewStatus)
    {
        _reviewStatus = reviewStatus;
        _validator = validator;
    }

    //--------------------------------------------------------------------------

    protected override void HandleCommand(ExpoItemRejectCommand command, IStateInternal state, ICommandContext context)
    {
        // Falls back to Order when ExpoOrder is empty, so either id form finds the expo order.
        var orderId = command.ExpoOrder == Guid.Empty ? command.Order : command.ExpoOrder;
        var expoItem = _validator.GetValidExpoItem(command.Station, orderId, command.Item);

        // The command's station is recorded on the review as the rejecting station.
        _reviewStatus.Reject(expoItem, command.Station, command.Reason, context);
    }
}
