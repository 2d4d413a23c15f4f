/*
 * Handles expo review decisions under a command context: approve, reject with a station and an
 * optional reason code, reset, and a make item's acknowledgment of a rejection.
 */
using Dorroza.State.Commands;

namespace Dorroza.State.Processing
{
    internal interface IReviewStatusHandler
    {
        void AcknowledgeRejection(IMakeItemInternal makeItem, ICommandContext context);
        void Approve(IExpoItemInternal expoItem, bool finishMakeItems, ICommandContext context);
        void Reject(IExpoItemInternal expoItem, int station, int? reason, ICommandContext context);
        void Reset(IExpoItemInternal expoItem, ICommandContext context);
    }
}
