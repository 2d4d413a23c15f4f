namespace Dorroza.Shell.Utilities;

/// <summary>
/// Styles shared by the queue item dialogs.
/// </summary>
internal interface IDialogUtility
{
    string GetQueueItemDialogStyle();
}
