using MudBlazor;

namespace Dorroza.Components.Device;

/// <summary>
/// Message boxes through MudBlazor's dialog service. They close only through their buttons.
/// </summary>
internal class MessageDialogService : IMessageDialogService
{
    private static DialogOptions Options => new()
    {
        BackdropClick = false,
        CloseButton = false,
        CloseOnEscapeKey = false,
        MaxWidth = MaxWidth.Small
    };

    private readonly IDialogService _dialogService;

    public MessageDialogService(IDialogService dialogService)
    {
        _dialogService = dialogService;
    }

    public Task PromptAsync(string message) =>
        ShowAsync(null, message, Resources.OK, null);

    public Task PromptErrorAsync(string message) =>
        ShowAsync(Resources.Error, message, Resources.OK, null);

    public Task<bool> PromptConfirmAsync(string message, string? yesText = null, string? noText = null) =>
        ShowAsync(null, message, yesText ?? Resources.OK, noText ?? Resources.Cancel);

    public Task<bool> PromptWarningAsync(string message, string? title = null, string? noText = null, string? yesText = null) =>
        ShowAsync(title ?? Resources.Warning, message, yesText ?? Resources.OK, noText ?? Resources.Cancel);

    /// <summary>
    /// True only for the yes button; the no button gives false.
    /// </summary>
    private async Task<bool> ShowAsync(string? title, string message, string yesText, string? noText)
    {
        var options = new MessageBoxOptions
        {
            Title = title,
            Message = message,
            YesText = yesText,
            NoText = noText
        };

        return await _dialogService.ShowMessageBox(options, Options) == true;
    }
}
