/*
 * Handles the ReopenOrder button function. It gets the current order from the validation helper
 * and rejects an order that is still open with an error dialog. It then requires ReopenOrder
 * access and a current employee, and returns false without a dialog of its own when either check
 * fails. Past those checks it ends by showing an error dialog, so every path through InvokeAsync
 * returns false and the ordering service is not called.
 */
using Dorroza.Application;
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.State;
using Dorroza.Shell.ButtonFunctions.Handlers.Helpers;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.TemporarySettings;
using Dorroza.Shell.Views.Components;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

using static Dorroza.Shell.Resources;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;
using Table = Dorroza.Shell.TemporarySettings.Table;

internal class ReopenOrderHandler : ButtonFunctionHandler {
    private readonly IDeviceHost _deviceHost;
    private readonly IInputDialogService _inputDialogService;
    private readonly IMessageDialogService _messageDialogService;
    private readonly IOrderingService _orderingService;
    private readonly IOrderingState _orderingState;
    private readonly ISettingsService _settingsService;
    private readonly IValidationHelper _validationHelper;
    private readonly IAccessHelper _accessHelper;

    /// <summary>
    /// The string passed to the base constructor identifies this handler's function to the base
    /// class; the other handlers here pass their own names the same way.
    /// </summary>
    public ReopenOrderHandler(
        IOrderingService orderingService,
        IMessageDialogService messageDialogService,
        IOrderingState orderingState,
        ISettingsService settingsService,
        IInputDialogService inputDialogService,
        IDeviceHost deviceHost,
        IValidationHelper validationHelper,
        IAccessHelper accessHelper)
        : base("ReopenOrder") {
        _deviceHost = deviceHost;
        _inputDialogService = inputDialogService;
        _messageDialogService = messageDialogService;
        _orderingService = orderingService;
        _orderingState = orderingState;
        _settingsService = settingsService;
        _validationHelper = validationHelper;
        _accessHelper = accessHelper;
    }

    /// <summary>
    /// Checks run in a fixed order: order, open state, access, employee. Because the order checks
    /// come first, a user without access who picks an open order sees only the already-open error.
    /// </summary>
    protected override async Task<bool> InvokeAsync() {
        // A null order ends the call with false, and this method shows no dialog of its own.
        IOrder? order = _validationHelper.GetOrder(false, false);
        if (order is null) {
            return false;
        }
        // Only closed orders may go further; an open one gets the OrderAlreadyOpen error and
        // false.
        if (!order.IsClosed) {
            await _messageDialogService.PromptErrorAsync(ButtonFunctions.OrderAlreadyOpen);
            return false;
        }
        // Access is checked after the order checks and before the employee lookup; a denial
        // returns false without a dialog from this method.
        if (!_accessHelper.CurrentEmployeeHasAccess(AccessType.ReopenOrder)) {
            return false;
        }
        Guid? tableId = null;
        bool makeTab = false;
        bool fullService = false;
        if (fullService) {
            IParty party = _orderingState.GetParty(order.PartyId);
            if (!party.IsClosed) {
                // If party is already open, make sure you're assigning the associated table
                tableId = party.TableIds.FirstOrDefault();
            } else {
                // If party is already closed, make sure the associated table is still open
                ITable? table = _orderingState.GetTable(party.TableIds.FirstOrDefault());
                if (table is not null) {
                    if (table.Status == TableStatus.Free) {
                        IEnumerable<Table> availableTables = _settingsService
                            .GetTables()
                            .Where(t => !t.Deleted && _orderingState.GetTable(t.Id).Status != TableStatus.Free);
                        if (!availableTables.Any()) {
                            bool r = await _messageDialogService.PromptConfirmAsync(ButtonFunctions.NoTablesAvailable);
                            if (!r) {
                                return false;
                            }
                            makeTab = true;
                        } else {
                            IOrderedEnumerable<Table> sortedTableList = availableTables.OrderBy(i => i.Name);
                            List<ButtonChoice> buttons = new();
                            foreach (Table tempTable in sortedTableList) {
                                buttons.Add(new ButtonChoice { Label = tempTable.Name, Tag = tempTable });
                            }
                            var button = await _inputDialogService.OpenButtonPromptAsync(ButtonFunctions.SelectATable, buttons);
                            if (button is null) {
                                return false;
                            }
                            tableId = (button as Table)!.Id;
                            if (tableId is null) {
                                return false;
                            }
                        }
                    } else {
                        tableId = party.TableIds.FirstOrDefault();
                    }
                }
            }
        }
        // A current employee is required; without one the call returns false before it reaches the
        // final dialog.
        IEmployee? employee = _validationHelper.GetEmployee();
        if (employee is null) {
            return false;
        }
        Guid? bankId = null;
        ReopenOrder reopenOrder = new() {
            BankId = bankId,
            DeviceId = _deviceHost.Number,
            EmployeeId = employee.Id,
            MakeTab = makeTab,
            OrderId = order.Id,
            TableId = tableId,
        };
        await _messageDialogService.PromptErrorAsync("This is broken.");
        return false;
    }
}
