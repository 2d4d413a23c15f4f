/*
 * Builds the inline CSS for the queue item dialog, dividing every size by the current display
 * scale factor.
 */
using MudBlazor;

namespace Dorroza.Shell.Utilities;

internal class DialogUtility : IDialogUtility
{
    private readonly IScaleManager _scaleManager;

    public DialogUtility(IScaleManager scaleManager)
    {
        _scaleManager = scaleManager;
    }

    public string GetQueueItemDialogStyle()
    {
        // Scale is a percentage, and 0 is treated as 100%. For example, Scale 125 gives 1.25, so
        // the max width is 1200/1.25 = 960px and the viewport share is 100/1.25 = 80vw.
        decimal scale = _scaleManager.Scale == 0 ? 1.0M : (decimal)_scaleManager.Scale / 100.0M;
        int w = (int)(1200 / scale);
        int h = (int)(1200 / scale);
        int mw = (int)(100 / scale);
        int mh = (int)(100 / scale);

        return $"background-color: var(--mud-palette-background); " +
               $"width: calc({mw}vw - 60px); " +
               $"height: calc({mh}vh - 60px); " +
               $"max-width: {w}px; " +
               $"max-height: {h}px;";
    }

}
