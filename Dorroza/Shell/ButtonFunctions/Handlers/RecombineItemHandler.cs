/*
 * Recombines one selected order item through the ordering helper. Exactly one item must be
 * selected in the current order view; none or several give an error and return false. Otherwise
 * the helper's result becomes the handler's result.
 */
using Dorroza.Components.Device;
using Dorroza.Ordering.User;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.UI;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

internal class RecombineItemHandler
    : ButtonFunctionHandler
{
    private readonly IMessageDialogService _messageDialogService;
    private readonly IOrderingUIState _orderingUIState;
    private readonly IUserOrderingState _userState;
    private readonly IOrderingHelper _orderingHelper;

    public RecombineItemHandler(
        IOrderingUIState orderingUIState,
        IMessageDialogService messageDialogService,
        IUserOrderingState userState,
        IOrderingHelper orderingHelper)
        : base("RecombineItem")
    {
        _messageDialogService = messageDialogService;
        _orderingUIState = orderingUIState;
        _userState = userState;
        _orderingHelper = orderingHelper;
    }

    protected override async Task<bool> InvokeAsync()
    {
        List<Guid> selectedItems =
            _orderingUIState.GetCurrentOrderView().SelectedItems
                .Select(i => i.Id).ToList();

        if (selectedItems.Count == 0)
        {
            await _messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.NoItemsSelected);
            return false;
        }

        // Two or more selections are refused, because the helper takes a single item id.
        if (selectedItems.Count > 1)
        {
            await _messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.CanOnlyRecombineOneItemAtATime);
            return false;
        }

        // The current party and order ids come from the user ordering state, and the helper's
        // boolean is returned unchanged.
        bool success = await _orderingHelper.RecombineItem(
            _userState.CurrentParty.Id,
            _userState.CurrentOrder.Id,
            selectedItems[0]);

        return success;
    }
}
