/*
 * Callbacks that move an order item's workflow when an expo or make item finishes, a make item is
 * recalled or rejected, or a review resets.
 */
namespace Dorroza.State.Processing;

//------------------------------------------------------------------------------
internal interface IWorkflowTransitioner
{
    #region Methods

    void OnExpoItemFinished(IExpoItemInternal expoItem);
    void OnMakeItemFinished(IMakeItemInternal makeItem);
    void OnMakeItemRecalled(IMakeItemInternal makeItem);
    void OnMakeItemRejected(IMakeItemInternal makeItem);
    void OnReviewReset(IExpoItemInternal expoItem);

    #endregion
}
