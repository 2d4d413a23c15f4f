namespace Dorroza.Shell.Dialogs.Keyboard;

/// <summary>
/// Opens the on-screen keyboard to edit a text.
/// </summary>
internal interface IKeyboardService
{
    Task<string> OpenKeyboardAsync(string title, string value, string buttonLabel = "");
}
