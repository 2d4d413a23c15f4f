/*
 * Closes the current order once nothing is left to pay, then tells the cash drawer helper and the
 * post-close helper about it, optionally showing the change owed. Checks for order, balance and
 * employee run first, before the wait scope starts. The service calls run inside the wait scope.
 * An OrderingException from any of them is shown to the user and turns into false.
 */
using System.Threading.Tasks;
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

using ButtonFunctions = Dorroza.Shell.Resources.ButtonFunctions;

internal class CloseOrderHandler : ButtonFunctionHandler<CloseOrderParameters>
{
  private readonly IMessageDialogService _messageDialogService;
  private readonly IOrderingService _orderingService;
  private readonly IWaitService _waitService;
  private readonly IValidationHelper _validationHelper;
  private readonly IPostCloseHelper _postCloseHelper;
  private readonly ICashDrawerHelper _cashDrawerHelper;

  public CloseOrderHandler(IOrderingService orderingService, IMessageDialogService messageDialogService,
    IWaitService waitService, IValidationHelper validationHelper, IPostCloseHelper postCloseHelper, ICashDrawerHelper cashDrawerHelper) : base("CloseOrder")
  {
    _messageDialogService = messageDialogService;
    _orderingService = orderingService;
    _waitService = waitService;
    _validationHelper = validationHelper;
    _postCloseHelper = postCloseHelper;
    _cashDrawerHelper = cashDrawerHelper;
  }

  protected override async Task<bool> InvokeAsync(CloseOrderParameters functionParameters)
  {
    var order = _validationHelper.GetOrder(false, true);
    if (order == null)
    {
      return false;
    }

    // Any positive balance blocks closing, and the amount appears in the error formatted as
    // currency.
    if (order.Balance > 0)
    {
      var message = string.Format(ButtonFunctions.OrderHasABalanceDue, order.Balance.ToString("C"));
      await _messageDialogService.PromptErrorAsync(message);
      return false;
    }

    var employee = _validationHelper.GetEmployee();
    if (employee == null)
    {
      return false;
    }

    // The close time is read from the local clock at the moment the request is built.
    var closeOrder = new CloseOrder
    {
      OrderId = order.Id,
      EmployeeId = employee.Id,
      Time = DateTimeOffset.Now
    };

    try
    {
      using (await _waitService.StartWaitAsync())
      {
        // The cash drawer helper and the post-close helper are reached only after the close
        // request returns without throwing.
        await _orderingService.CloseOrderAsync(closeOrder);
            await _cashDrawerHelper.OrderClosedAsync(order.Id, employee.Id);

        if (functionParameters.ShowChangeDue)
        {
          // Balance is zero or negative at this point, so its absolute value is the change; a
          // balance of -2.50 shows a change due of 2.50 in currency format.
          await _messageDialogService.PromptAsync($"{ButtonFunctions.ChangeDue} {Math.Abs(order.Balance):C}"
          );
        }

            _postCloseHelper.OrderClosed(order.Id, employee.Id);
      }
    }
    catch (OrderingException ex)
    {
      await _messageDialogService.PromptErrorAsync(ex.Message);
      return false;
    }

    return true;
  }
}
