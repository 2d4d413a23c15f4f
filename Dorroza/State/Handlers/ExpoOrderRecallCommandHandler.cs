/*
 * Recalls a finished expo order: the validator fetches it, the order handler recalls it, and the
 * activity tracker is told the finish time and station the order had.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

//------------------------------------------------------------------------------
// No interfaces since internal to the library.
#pragma warning disable CA1812

internal class ExpoOrderRecallCommandHandler : CommandHandler<ExpoOrderRecallCommand>
{
    private readonly IActivityTracker _activityTracker;
    private readonly IOrderHandler _orderHandler;
    private readonly ICommandHandlerValidator _validator;

    public ExpoOrderRecallCommandHandler(ICommandHandlerValidator validator, IOrderHandler orderHandler, IActivityTracker activityTracker)
    {
        _activityTracker = activityTracker;
        _orderHandler = orderHandler;
        _validator = validator;
    }

    //--------------------------------------------------------------------------

    protected override void HandleCommand(ExpoOrderRecallCommand command, IStateInternal state, ICommandContext context)
    {
        // ExpoOrder is used unless it is Guid.Empty, in which case Order is used.
        var orderId = command.ExpoOrder == Guid.Empty ? command.Order : command.ExpoOrder;
        var expoOrder = _validator.GetValidExpoOrder(command.Station, orderId);

        // Orders that are not finished are ignored.
        if (expoOrder.IsFinished)
        {
            // Finish time and station are read before Recall, so the tracker receives the values
            // the order held while finished; the ! means a finished order is expected to have
            // both, and .Value throws if one is null.
            var finishedTime = expoOrder.FinishedTime!.Value;
            var finishedStation = expoOrder.FinishedStation!.Value;

            _orderHandler.Recall(expoOrder, context);
            _activityTracker.OnExpoOrderRecalled(expoOrder, finishedTime, finishedStation);
        }
    }
}
