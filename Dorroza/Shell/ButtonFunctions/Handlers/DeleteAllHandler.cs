/*
 * After a confirmation prompt, deletes every item of the current order that is not already deleted
 * or voided. The ids go to the ordering helper together with a flag saying whether any of them was
 * sent.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dorroza.Components.Device;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

using ButtonFunctions = Dorroza.Shell.Resources.ButtonFunctions;

internal class DeleteAllHandler : ButtonFunctionHandler
{
  private readonly IMessageDialogService _messageDialogService;
  private readonly IValidationHelper _validationHelper;
  private readonly IOrderingHelper _orderingHelper;

  public DeleteAllHandler(IMessageDialogService messageDialogService, IValidationHelper validationHelper, IOrderingHelper orderingHelper) :
    base("DeleteAll")
  {
    _messageDialogService = messageDialogService;
    _validationHelper = validationHelper;
    _orderingHelper = orderingHelper;
  }

  protected override async Task<bool> InvokeAsync()
  {
    var order = _validationHelper.GetOrder(false, true);
    if (order == null)
    {
      return false;
    }

    var result = await _messageDialogService.PromptConfirmAsync(ButtonFunctions.DeleteAllItemsPrompt);
    if (!result)
    {
      return false;
    }

    var itemsToDelete = new List<Guid>();
    var deletingSentItems = false;
    // Items are gathered before anything is deleted, so a sent split item found anywhere in the
    // list aborts the whole operation with nothing removed.
    foreach (var orderItem in order.Items)
    {
        if (orderItem.IsDeleted || orderItem.IsVoided)
        {
            continue;
        }
        
        itemsToDelete.Add(orderItem.Id);

        if (orderItem.IsSent)
      {
        deletingSentItems = true;
        if (orderItem.IsSplit)
        {
          await _messageDialogService.PromptErrorAsync(orderItem.Description + " " + ButtonFunctions.SplitItemCannotBeDeleted);
          return false;
        }
      }
    }

    // When every item is already deleted or voided, the list passed on is empty; the helper's
    // result becomes the function's result.
    return await _orderingHelper.DeleteItems(order.Id, itemsToDelete, deletingSentItems);
  }
}
