/*
 * Dispatches a named button function to the handler registered under that name and turns each
 * failure into an error dialog plus a false result, so callers only get true or false back.
 * Handlers are indexed by their Name once, at construction, and each call looks one up in that
 * dictionary.
 */
using Dorroza.Components.Device;
using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Shell.ButtonFunctions.Handlers;
using Dorroza.Shell.TemporarySettings.PanelControls;
using Serilog;
using ILogger = Serilog.ILogger;

using Resources = Dorroza.Shell.Resources;

namespace Dorroza.Shell.ButtonFunctions;

public class ButtonFunctionProcessor : IButtonFunctionProcessor
{
    readonly Dictionary<string, IButtonFunctionHandler> _handlers;
    readonly IMessageDialogService _messageDialogService;
    readonly ILogger _logger;

    public ButtonFunctionProcessor(IEnumerable<IButtonFunctionHandler> handlers, IMessageDialogService messageDialogService, ILogger logger)
    {
        // ToDictionary throws if two handlers report the same Name, so names must be unique; keys
        // use the default case-sensitive string comparison.
        _handlers = handlers.ToDictionary(i => i.Name, i => i);
        _messageDialogService = messageDialogService;
        _logger = logger;
    }

    public async Task<bool> ProcessAsync(Button button)
    {
        // Catches what the inner overload lets through, such as a null Button or a null Function
        // reaching TryGetValue outside the handler's try; these errors are shown in a dialog but
        // not logged.
        try
        {
            return await ProcessAsync(button.Function, button.Parameters);
        }
        catch (Exception ex)
        {
            await _messageDialogService.PromptErrorAsync(ex.Message);
            return false;
        }
    }

    public async Task<bool> ProcessAsync(string function, IButtonFunctionParameters functionParameters)
    {
        if (_handlers.TryGetValue(function, out var handler))
        {
            try
            {
                return await handler.InvokeAsync(functionParameters);
            }
            catch (Exception ex)
            {
                await _messageDialogService.PromptErrorAsync(ex.Message);
                _logger.Error(ex, $"Error processing button function {function}.");
                return false;
            }
        }

        var message = string.Format(Resources.ButtonFunctions.ButtonFunctionHandlerNotFound, function);
        await _messageDialogService.PromptErrorAsync(message);
        return false;
    }
}
