/*
 * Releases an expo order through the order handler, passing the manual and expo-only-items flags,
 * after the validator fetches the order.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

//------------------------------------------------------------------------------
// No interfaces since internal to the library.
#pragma warning disable CA1812

internal class ExpoOrderReleaseCommandHandler : CommandHandler<ExpoOrderReleaseCommand>
{
    private readonly IOrderHandler _orderHandler;
    private readonly ICommandHandlerValidator _validator;

    public ExpoOrderReleaseCommandHandler(ICommandHandlerValidator validator, IOrderHandler orderHandler)
    {
        _orderHandler = orderHandler;
        _validator = validator;
    }

    //--------------------------------------------------------------------------

    protected override void HandleCommand(ExpoOrderReleaseCommand command, IStateInternal state, ICommandContext context)
    {
        // ExpoOrder takes priority; Order is used only when ExpoOrder is Guid.Empty.
        var orderId = command.ExpoOrder == Guid.Empty ? command.Order : command.ExpoOrder;
        var expoOrder = _validator.GetValidExpoOrder(command.Station, orderId);

        // An order that is already released is skipped, so repeated release commands change
        // nothing and pass no flags on.
        if (!expoOrder.IsReleased)
        {
            _orderHandler.Release(expoOrder, command.Manual, command.ExpoOnlyItemsOnly, context);
        }
    }
}
