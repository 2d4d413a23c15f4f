/*
 * Clears the review of one expo item: resolves the order id, fetches the item through the
 * validator and asks the review status handler to reset it.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

//------------------------------------------------------------------------------
// No interfaces since internal to the library.
#pragma warning disable CA1812

internal class ExpoItemResetReviewCommandHandler : CommandHandler<ExpoItemResetReviewCommand>
{
    private readonly IReviewStatusHandler _reviewStatus;
    private readonly ICommandHandlerValidator _validator;

    public ExpoItemResetReviewCommandHandler(ICommandHandlerValidator validator, IReviewStatusHandler reviewStatus)
    {
        _reviewStatus = reviewStatus;
        _validator = validator;
    }

    //--------------------------------------------------------------------------

    protected override void HandleCommand(ExpoItemResetReviewCommand command, IStateInternal state, ICommandContext context)
    {
        // ExpoOrder takes priority; Order is used only when ExpoOrder is Guid.Empty.
        var orderId = command.ExpoOrder == Guid.Empty ? command.Order : command.ExpoOrder;
        var expoItem = _validator.GetValidExpoItem(command.Station, orderId, command.Item);

        // Resetting an item whose review has no status does nothing, as the review status handler
        // checks.
        _reviewStatus.Reset(expoItem, context);
    }
}
