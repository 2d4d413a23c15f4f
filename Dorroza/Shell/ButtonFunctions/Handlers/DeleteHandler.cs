/*
 * Deletes whatever is selected in the current order view. Surcharges, payments and modifiers are
 * handled first, each kind as its own request, and items only when none of those were selected.
 * Each kind is validated and sent before the next is looked at, so a later check that returns
 * false leaves earlier deletions in place. A closed order refuses surcharge, payment and modifier
 * removal. Items go through the ordering helper, which is told whether any was already sent; with
 * nothing selected at all, the last undeleted item is taken.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.State;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using Dorroza.Shell.Models.OrderViews;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.UI;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

using ButtonFunctions = Dorroza.Shell.Resources.ButtonFunctions;

internal class DeleteHandler : ButtonFunctionHandler
{
  private readonly IMessageDialogService _messageDialogService;
  private readonly IOrderingService _orderingService;
  private readonly IOrderingUIState _orderingUIState;
  private readonly IValidationHelper _validationHelper;
  private readonly IOrderingHelper _orderingHelper;
  private readonly ICashDrawerHelper _cashDrawerHelper;

  public DeleteHandler(IOrderingService orderingService,
    IOrderingUIState orderingUIState,
    IMessageDialogService messageDialogService, IValidationHelper validationHelper, IOrderingHelper orderingHelper, ICashDrawerHelper cashDrawerHelper) : base(
    "Delete")
  {
    _messageDialogService = messageDialogService;
    _orderingService = orderingService;
    _orderingUIState = orderingUIState;
    _validationHelper = validationHelper;
    _orderingHelper = orderingHelper;
    _cashDrawerHelper = cashDrawerHelper;
  }

  protected override async Task<bool> InvokeAsync()
  {
    var order = _validationHelper.GetOrder(false, true);
    if (order == null)
    {
      return false;
    }

    var orderModel = _orderingUIState.GetCurrentOrderView();
    if (orderModel == null)
    {
      await _messageDialogService.PromptErrorAsync(ButtonFunctions.NoCurrentOrder);
      return false;
    }

    // Set by any surcharge, payment or modifier selection; it keeps items from being deleted in
    // the same press, so selecting a payment and an item deletes only the payment.
    var nonItemsSelected = false;

    var selectedSurcharges = orderModel.SelectedSurcharges.Select(i => i.Id).ToList();
    if (orderModel.SelectedSurcharges.Any())
    {
      nonItemsSelected = true;
      if (order.IsClosed)
      {
        await _messageDialogService.PromptErrorAsync(ButtonFunctions.CannotRemovePaymentsFromAClosedOrder);
        return false;
      }

      var surchargesToDelete =
        new DeleteSurchargesFromOrder
        {
          OrderId = order.Id,
          SurchargeIds = new List<Guid>()
        };

      // Every selected surcharge must still be on the order; one missing id stops the loop and no
      // surcharge request is sent.
      foreach (var surchargeId in selectedSurcharges)
      {
        var orderSurcharge = order.GetSurcharge(surchargeId);
        if (orderSurcharge == null)
        {
          await _messageDialogService.PromptErrorAsync(ButtonFunctions.SurchargeNotFoundOnOrder);
          return false;
        }

        surchargesToDelete.SurchargeIds.Add(surchargeId);
      }

      await _orderingService.DeleteSurchargesFromOrderAsync(surchargesToDelete);
    }

    var selectedPayments = orderModel.SelectedPayments.Select(i => i.Id).ToList();
    if (selectedPayments.Any())
    {
      nonItemsSelected = true;
      if (order.IsClosed)
      {
        await _messageDialogService.PromptErrorAsync(ButtonFunctions.CannotRemovePaymentsFromAClosedOrder);
        return false;
      }
      
      var paymentsToDelete =
        new DeletePaymentsFromOrder
        {
          OrderId = order.Id,
          PaymentIds = new List<Guid>()
        };

      // As with surcharges, one missing payment returns before any payment request is sent.
      foreach (var paymentId in selectedPayments)
      {
        var payment = order.GetPayment(paymentId);
        if (payment == null)
        {
          await _messageDialogService.PromptErrorAsync(ButtonFunctions.PaymentNotFound);
          return false;
        }

        paymentsToDelete.PaymentIds.Add(paymentId);
      }

      await _orderingService.DeletePaymentsFromOrderAsync(paymentsToDelete);
        // The cash drawer helper is told which payments were removed only after the delete request
        // returns.
        await _cashDrawerHelper.PaymentsRemovedAsync(order.Id, paymentsToDelete.PaymentIds);
    }

    var selectedModifiers = orderModel.SelectedModifiers;
    if (selectedModifiers.Any())
    {
      nonItemsSelected = true;
      if (order.IsClosed)
      {
        await _messageDialogService.PromptErrorAsync(ButtonFunctions.CannotRemoveModifiersFromAClosedOrder);
        return false;
      }
      
      // Selected modifiers are grouped by the item they belong to, and each item's modifiers are
      // deleted in a separate request.
      foreach (var itemModifiers in selectedModifiers.GroupBy(i => i.OrderItemId))
      {
        // Modifiers M1 and M2 on item A and M3 on item B give two requests, one carrying A's two
        // modifiers and one carrying M3.
        var modifiersToDelete =
          new DeleteModifiersFromOrder
          {
            OrderId = order.Id,
            ModifierIds = itemModifiers.Select(i => i.Id).ToList(),
            OrderItemId = itemModifiers.Key
          };
        await _orderingService.DeleteModifiersFromOrderAsync(modifiersToDelete);
      }
    }

    var selectedItems = orderModel.SelectedItems.Select(i => i.Id).ToList();
    // Only IsDeleted is filtered here, so a voided item can still be the one picked as last.
    var undeletedItems = order.Items.Where(i => !i.IsDeleted);
    if (!nonItemsSelected)
    {
      // With no item selected, the last undeleted item is chosen; for items A, B (deleted) and C,
      // that is C.
      if (!selectedItems.Any() && undeletedItems.Any())
      {
        selectedItems.Add(undeletedItems.Last().Id);
      }
      
      // Reached only when the order has no undeleted items left.
      if (!selectedItems.Any())
      {
        await _messageDialogService.PromptErrorAsync(ButtonFunctions.NoItemsSelected);
        return false;
      }

      var itemsToDelete = new List<Guid>();
      var deletingSentItems = false;
      foreach (var orderItemId in selectedItems)
      {
        var orderItem = order.GetItem(orderItemId);
        if (orderItem == null)
        {
          await _messageDialogService.PromptErrorAsync(ButtonFunctions.ItemNotFoundOnOrder);
          return false;
        }

        // One sent item among the selection is enough to flag the whole request as deleting sent
        // items.
        if (orderItem.IsSent)
        {
          deletingSentItems = true;
        }

        itemsToDelete.Add(orderItemId);
      }

      return await _orderingHelper.DeleteItems(order.Id, itemsToDelete, deletingSentItems);
    }

    // Reached when surcharges, payments or modifiers were handled, leaving items untouched.
    return true;
  }
}
