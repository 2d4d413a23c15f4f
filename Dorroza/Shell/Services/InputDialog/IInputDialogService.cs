using Dorroza.Components.Device;
using Dorroza.Shell.Views.Components;

namespace Dorroza.Shell.Services.InputDialog;

/// <summary>
/// Opens the keyboard, keypad and chooser dialogs. Declared from its callers: the members they call.
/// </summary>
public interface IInputDialogService
{
    Task<object?> OpenButtonPromptAsync(string title, List<string> promptChoices);
    Task<object?> OpenButtonPromptAsync(string title, List<ButtonChoice> choices);
    Task<string?> OpenKeyboardAsync(string title, string value, bool titleCase = true, bool required = false, int maxLength = 100);
    Task<string?> OpenNumericKeypadAsync(string title, string? value, NumericKeypadType type, byte maximumDigits, decimal minimumValue = 0, decimal maximumValue = decimal.MaxValue);
}
