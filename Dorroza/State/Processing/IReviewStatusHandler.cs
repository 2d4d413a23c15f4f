/*
 * Contract for changing review status: acknowledging a make item's rejection, and approving,
 * rejecting or resetting an expo item's review.
 */
using Dorroza.State.Commands;

namespace Dorroza.State.Processing;

#pragma warning disable CA1812
internal interface IReviewStatusHandler
{
    void AcknowledgeRejection(IMakeItemInternal makeItem, ICommandContext context);
    void Approve(IExpoItemInternal expoItem, bool finishMakeItems, ICommandContext context);
    void Reject(IExpoItemInternal expoItem, int station, int? reason, ICommandContext context);
    void Reset(IExpoItemInternal expoItem, ICommandContext context);
}
