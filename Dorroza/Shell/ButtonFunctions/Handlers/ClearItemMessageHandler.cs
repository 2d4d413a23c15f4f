/*
 * Removes the message attached to the working item of the user's current order by sending a
 * set-message request with a null message.
 */
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.User;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

using ButtonFunctions = Dorroza.Shell.Resources.ButtonFunctions;

internal class ClearItemMessageHandler : ButtonFunctionHandler
{
  private readonly IMessageDialogService _messageDialogService;
  private readonly IOrderingService _orderingService;
  private readonly IUserOrderingState _userState;
  private readonly IValidationHelper _validationHelper;

  public ClearItemMessageHandler(IOrderingService orderingService, IUserOrderingState userState,
    IMessageDialogService messageDialogService, IValidationHelper validationHelper) : base("ClearItemMessage")
  {
    _messageDialogService = messageDialogService;
    _orderingService = orderingService;
    _userState = userState;
    _validationHelper = validationHelper;
  }

  protected override async Task<bool> InvokeAsync()
  {
    var order = _userState.CurrentOrder;
    // Without a current order the user sees an error and the function reports failure.
    if (order == null)
    {
      await _messageDialogService.PromptErrorAsync(ButtonFunctions.NoCurrentOrder);
      return false;
    }

    // The helper decides which item to act on; when it yields none, this method returns false
    // without showing a message of its own.
    var orderItem = _validationHelper.GetWorkingItem(TargetItemOptions.None);
    if (orderItem == null)
    {
      return false;
    }

    // A null Message is what clears the text; any exception from the ordering service is not
    // caught here and reaches the caller.
    var setMessageOnItem = new SetMessageOnItem {OrderId = order.Id, OrderItemId = orderItem.Id, Message = null};
    await _orderingService.SetMessageOnItemAsync(setMessageOnItem);
    return true;
  }
}
