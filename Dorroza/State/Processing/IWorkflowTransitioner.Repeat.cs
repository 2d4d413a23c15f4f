/*
 * Receives item workflow callbacks, each with the item only: expo item finished and review reset,
 * plus make item finished, recalled and rejected.
 */
namespace Dorroza.State.Processing
{
    internal interface IWorkflowTransitioner
    {
        void OnExpoItemFinished(IExpoItemInternal expoItem);
        void OnMakeItemFinished(IMakeItemInternal makeItem);
        void OnMakeItemRecalled(IMakeItemInternal makeItem);
        void OnMakeItemRejected(IMakeItemInternal makeItem);
        void OnReviewReset(IExpoItemInternal expoItem);
    }
}
