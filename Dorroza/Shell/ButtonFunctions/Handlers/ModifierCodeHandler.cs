/*
 * Toggles the modifier code held in the ordering UI state to the one named by the button's
 * parameters, after checking that the code exists in settings.
 */
using System.Linq;
using System.Threading.Tasks;
using Dorroza.Components.Device;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.Services.UI;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

using ButtonFunctions = Dorroza.Shell.Resources.ButtonFunctions;

internal class ModifierCodeHandler : ButtonFunctionHandler<ModifierCodeParameters>
{
    private readonly IMessageDialogService _messageDialogService;
    private readonly IOrderingUIState _orderingUIState;
    private readonly ISettingsService _settingsService;

    public ModifierCodeHandler(ISettingsService settingsService, IOrderingUIState orderingUIState,
        IMessageDialogService messageDialogService) : base("ModifierCode")
    {
        _messageDialogService = messageDialogService;
        _orderingUIState = orderingUIState;
        _settingsService = settingsService;
    }

    protected override async Task<bool> InvokeAsync(ModifierCodeParameters functionParameters)
    {
        // An id that is not among the configured codes shows an error and leaves the UI state
        // untouched.
        var modifierCode = _settingsService.GetModifierCodes().FirstOrDefault(i => i.Id == functionParameters.ModifierCodeId);
        if (modifierCode is null)
        {
            await _messageDialogService.PromptErrorAsync(ButtonFunctions.InvalidModifierCode);
            return false;
        }

        // Pressing the same code twice clears it. If code X is current, the state becomes null; if
        // another code or none is current, it becomes X.
        _orderingUIState.ModifierCodeId = _orderingUIState.ModifierCodeId == modifierCode.Id ? null : modifierCode.Id;
        return true;
    }
}
