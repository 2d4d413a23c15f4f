namespace Dorroza.Components.Device;

/// <summary>
/// Shows modal message boxes: plain messages, errors, and yes/no questions.
/// </summary>
public interface IMessageDialogService
{
    /// <summary>
    /// Shows a message with an OK button and completes when it is closed.
    /// </summary>
    Task PromptAsync(string message);

    /// <summary>
    /// Shows an error message with an OK button and completes when it is closed.
    /// </summary>
    Task PromptErrorAsync(string message);

    /// <summary>
    /// Asks a question; true when the yes button is pressed. Null texts take the default labels.
    /// </summary>
    Task<bool> PromptConfirmAsync(string message, string? yesText = null, string? noText = null);

    /// <summary>
    /// Asks a question under a warning title; true when the yes button is pressed.
    /// </summary>
    Task<bool> PromptWarningAsync(string message, string? title = null, string? noText = null, string? yesText = null);
}
