/*
 * Finishes an expo order named by a command: the order is fetched through the validator, finished
 * by the order handler, and the finish is then reported to the activity tracker.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

//------------------------------------------------------------------------------
// No interfaces since internal to the library.
#pragma warning disable CA1812

internal class ExpoOrderFinishCommandHandler : CommandHandler<ExpoOrderFinishCommand>
{
    private readonly IActivityTracker _activityTracker;
    private readonly IOrderHandler _orderHandler;
    private readonly ICommandHandlerValidator _validator;

    public ExpoOrderFinishCommandHandler(ICommandHandlerValidator validator, IOrderHandler orderHandler, IActivityTracker activityTracker)
    {
        _activityTracker = activityTracker;
        _orderHandler = orderHandler;
        _validator = validator;
    }

    //--------------------------------------------------------------------------

    protected override void HandleCommand(ExpoOrderFinishCommand command, IStateInternal state, ICommandContext context)
    {
        // ExpoOrder wins over Order unless it is Guid.Empty.
        var orderId = command.ExpoOrder == Guid.Empty ? command.Order : command.ExpoOrder;
        var expoOrder = _validator.GetValidExpoOrder(command.Station, orderId);

        // An order that is already finished is left alone, so a repeated finish command neither
        // finishes it again nor records a second activity.
        if (!expoOrder.IsFinished)
        {
            _orderHandler.Finish(expoOrder, context);
            _activityTracker.OnExpoOrderFinished(expoOrder);
        }
    }
}
