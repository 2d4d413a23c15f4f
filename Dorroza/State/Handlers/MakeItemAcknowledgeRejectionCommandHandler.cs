/*
 * Resolves a make item at the command's station and passes it, with the command context, to the
 * review status handler to acknowledge its rejection.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

internal class MakeItemAcknowledgeRejectionCommandHandler : CommandHandler<MakeItemAcknowledgeRejectionCommand>
{
	private readonly IReviewStatusHandler _reviewStatus;
	private readonly ICommandHandlerValidator _validator;

	public MakeItemAcknowledgeRejectionCommandHandler(ICommandHandlerValidator validator,
		IReviewStatusHandler reviewStatus)
	{
		_reviewStatus = reviewStatus;
		_validator = validator;
	}

	protected override void HandleCommand(MakeItemAcknowledgeRejectionCommand command, IStateInternal state, ICommandContext context)
	{
		// Unlike the start and finish handlers, no status check is made here before
		// AcknowledgeRejection is called.
		IMakeItemInternal item = _validator.GetValidMakeItem(command.Station, command.Item);
		_reviewStatus.AcknowledgeRejection(item, context);
	}
}
