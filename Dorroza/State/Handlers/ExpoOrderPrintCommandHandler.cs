/*
 * Records that an expo order was printed, stamping it with the command's creation time after the
 * validator finds the order.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

//------------------------------------------------------------------------------
// No interfaces since internal to the library.
#pragma warning disable CA1812

internal class ExpoOrderPrintCommandHandler : CommandHandler<ExpoOrderPrintCommand>
{
    private readonly ICommandHandlerValidator _validator;

    public ExpoOrderPrintCommandHandler(ICommandHandlerValidator validator)
    {
        _validator = validator;
    }

    //--------------------------------------------------------------------------

    protected override void HandleCommand(ExpoOrderPrintCommand command, IStateInternal state, ICommandContext context)
    {
        // Uses Order when ExpoOrder is Guid.Empty.
        var orderId = command.ExpoOrder == Guid.Empty ? command.Order : command.ExpoOrder;
        var expoOrder = _validator.GetValidExpoOrder(command.Station, orderId);

        // The creation time is used, not the receipt time in the context.
        expoOrder.CapturePrint(context.Created);
    }
}
