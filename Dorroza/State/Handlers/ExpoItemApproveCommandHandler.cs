/*
 * Approves the review of one expo item: resolves the order id, fetches the item through the
 * validator and hands it to the review status handler with the finish-make-items flag.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

//------------------------------------------------------------------------------
// No interfaces since internal to the library.
#pragma warning disable CA1812

internal class ExpoItemApproveCommandHandler : CommandHandler<ExpoItemApproveCommand>
{
    private readonly IReviewStatusHandler _reviewStatus;
    private readonly ICommandHandlerValidator _validator;

    public ExpoItemApproveCommandHandler(ICommandHandlerValidator validator, IReviewStatusHandler reviewStatus)
    {
        _reviewStatus = reviewStatus;
        _validator = validator;
    }

    //--------------------------------------------------------------------------

    protected override void HandleCommand(ExpoItemApproveCommand command, IStateInternal state, ICommandContext context)
    {
        // An empty ExpoOrder means the command identifies the order only by Order, so that id is
        // used instead.
        var orderId = command.ExpoOrder == Guid.Empty ? command.Order : command.ExpoOrder;
        var expoItem = _validator.GetValidExpoItem(command.Station, orderId, command.Item);

        _reviewStatus.Approve(expoItem, command.FinishMakeItems, context);
    }
}
