/*
 * Appends a guest message to an order found by the validator, stamping it with the command
 * context's Created time rather than a fresh clock reading.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

internal class GuestMessageSentCommandHandler : CommandHandler<GuestMessageSentCommand>
{
	private readonly ICommandHandlerValidator _validator;

	public GuestMessageSentCommandHandler(ICommandHandlerValidator validator)
	{
		_validator = validator;
	}

	protected override void HandleCommand(GuestMessageSentCommand command, IStateInternal state, ICommandContext context)
	{
		IOrderInternal order = _validator.GetValidOrder(command.Order);
		order.AddGuestMessage(command.GuestMessage, context.Created);
	}
}
