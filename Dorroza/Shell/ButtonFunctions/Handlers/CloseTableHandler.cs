/*
 * Closes the table of the current party after checking that the table exists, that every order of
 * the party is closed and that the table is still occupied. Each failed check shows its own error
 * and returns false. The close request runs inside a wait scope, and an OrderingException from it
 * is shown to the user.
 */
using System.Threading.Tasks;
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.State;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

using ButtonFunctions = Dorroza.Shell.Resources.ButtonFunctions;

internal class CloseTableHandler : ButtonFunctionHandler
{
  private readonly IMessageDialogService _messageDialogService;
  private readonly IOrderingService _orderingService;
  private readonly IOrderingState _orderingState;
  private readonly IWaitService _waitService;
  private readonly IValidationHelper _validationHelper;

  public CloseTableHandler(IOrderingService orderingService, IOrderingState orderingState,
    IMessageDialogService messageDialogService, IWaitService waitService, IValidationHelper validationHelper) : base(
    "CloseTable")
  {
    _messageDialogService = messageDialogService;
    _orderingService = orderingService;
    _orderingState = orderingState;
    _waitService = waitService;
    _validationHelper = validationHelper;
  }

  protected override async Task<bool> InvokeAsync()
  {
    var party = _validationHelper.GetParty(false);

    if (party == null)
    {
      return false;
    }

    // Only the first table id of the party is used; any other tables of the party are neither
    // checked nor closed here.
    var table = _orderingState.GetTable(party.TableIds[0]);
    if (table == null)
    {
      await _messageDialogService.PromptErrorAsync(ButtonFunctions.NoCurrentTable);
      return false;
    }

    // A party with no orders counts as having none open and passes this check.
    var openOrderCount = 0;
    foreach (var order in party.Orders)
    {
      if (!order.IsClosed)
      {
        openOrderCount++;
      }
    }

    if (openOrderCount > 0)
    {
      await _messageDialogService.PromptErrorAsync(ButtonFunctions.TableHasOpenOrders);
      return false;
    }

    // A table in any status other than Occupied is treated as already closed.
    if (table.Status != TableStatus.Occupied)
    {
      await _messageDialogService.PromptErrorAsync(ButtonFunctions.TableAlreadyClosed);
      return false;
    }

    var closeTable = new CloseTable {TableId = table.Id};

    try
    {
      using (await _waitService.StartWaitAsync())
      {
        await _orderingService.CloseTableAsync(closeTable);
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
