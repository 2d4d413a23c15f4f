/*
 * Resolves and checks the context button functions work with, drawing on settings, ordering state,
 * the user's current party and order, and the UI's current views. A failed check yields null or
 * false, most often after an error message; the synchronous methods start that message without
 * awaiting it, while the async ones await it. Target items come from the current order view's
 * selection, then the last ordered item, then the most recent unsent item. Callers therefore only
 * need to test the result and can stop quietly.
 */
using Dorroza.Application;
using Dorroza.Components.Device;
using Dorroza.Ordering.State;
using Dorroza.Ordering.User;
using Dorroza.Shell.Models.OrderViews;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.Services.UI;
using Dorroza.Shell.TemporarySettings;
using Dorroza.Shell.Views.Components;
using Serilog;

namespace Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers {
    public class ValidationHelper : IValidationHelper {
        #region Fields

        private IOrderingUIState orderingUIState;
        private IMessageDialogService messageDialogService;
        private IUserOrderingState userState;
        private ISettingsService settingsService;
        private IOrderingState orderingState;
        private IUserOrderingService userOrderingService;
        private IInputDialogService inputDialogService;
        private readonly IDeviceHost deviceHost;

        #endregion Fields

        #region Constructors

        public ValidationHelper(IOrderingUIState orderingUIState, IMessageDialogService messageDialogService, IUserOrderingState userState, ISettingsService settingsService, IOrderingState orderingState, IUserOrderingService userOrderingService, IInputDialogService inputDialogService, IDeviceHost deviceHost) {
            this.orderingUIState = orderingUIState;
            this.messageDialogService = messageDialogService;
            this.userState = userState;
            this.settingsService = settingsService;
            this.orderingState = orderingState;
            this.userOrderingService = userOrderingService;
            this.inputDialogService = inputDialogService;
            this.deviceHost = deviceHost;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Uses the first entry of the configured areas.
        /// </summary>
        public Area GetArea() {
            return settingsService.GetAreas()[0];
        }

        /// <summary>
        /// Reads this device's settings record for its DestinationId; a missing device returns null
        /// with no message, while a missing destination shows InvalidDestination.
        /// </summary>
        public Settings.Site.Destination GetDestination() {
            var settingsDestination = settingsService.GetDevice((byte)deviceHost.Number);

            if(settingsDestination == null) {
                return null;
            }

            var destination = settingsService.GetDestination(settingsDestination.DestinationId);

            if(destination == null) {
                messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.InvalidDestination);

                return null;
            }

            return destination;
        }

        /// <summary>
        /// Uses the first configured employee's Id and resolves it in the ordering state; a miss
        /// shows InvalidEmployee.
        /// </summary>
        public IEmployee GetEmployee() {
            var employees = settingsService.GetEmployees();
            var employee = orderingState.GetEmployee(employees[0].Id);

            if(employee == null) {
                messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.InvalidEmployee);

                return null;
            }
            return employee;
        }

        /// <summary>
        /// With requiresOpenOrders, a party view whose orders are all closed, or that has no orders
        /// at all, is rejected with NoOpenOrdersOnParty.
        /// </summary>
        public PartyView GetPartyView(bool requiresOpenOrders = false) {
            var partyView = orderingUIState.GetCurrentPartyView();

            if(partyView == null) {
                messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.NoCurrentParty);

                return null;
            }

            if(requiresOpenOrders) {
                if(partyView.Orders.Where(i => !i.Closed).Count() == 0) {
                    messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.NoOpenOrdersOnParty);

                    return null;
                }
            }

            return partyView;
        }

        /// <summary>
        /// Reads the user's current party; mustBeOpen defaults to false, so a closed party is
        /// returned unless the caller asks otherwise.
        /// </summary>
        public IParty GetParty(bool mustBeOpen = false) {
            var party = userState.CurrentParty;

            if(party == null) {
                messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.NoCurrentParty);

                return null;
            }

            if(mustBeOpen) {
                if(party.IsClosed) {
                    messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.PartyIsAlreadyClosed);

                    return null;
                }
            }

            return party;
        }

        /// <summary>
        /// Checks run as presence, then items if mustHaveItems, then open if mustBeOpen; an empty
        /// closed order with both flags set reports OrderIsEmpty, not OrderIsClosed.
        /// </summary>
        public IOrder GetOrder(bool mustHaveItems = false, bool mustBeOpen = true) {
            var order = userState.CurrentOrder;

            if(order == null) {
                messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.NoCurrentOrder);

                return null;
            }

            if(mustHaveItems) {
                if(order.Items.Count == 0) {
                    messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.OrderIsEmpty);

                    return null;
                }
            }

            if(mustBeOpen) {
                if(order.IsClosed) {
                    messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.OrderIsClosed);

                    return null;
                }
            }

            return order;
        }

        /// <summary>
        /// The device must exist in settings; the queue returned is the first one whose Deleted has
        /// no value, and NoQueue is shown if none qualifies.
        /// </summary>
        public Dorroza.Ordering.Settings.Site.Queue GetQueue() {
            var device = settingsService.GetDevice((byte)deviceHost.Number);

            if(device == null) {
                return null;
            }

            var queue = settingsService.GetQueues().FirstOrDefault(i => !i.Deleted.HasValue);

            if(queue == null) {
                messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.NoQueue);

                return null;
            }

            return queue;
        }

        /// <summary>
        /// Returns null after a failed check, otherwise a list that may be empty: selected items
        /// first, plus owners of selected modifiers when requested, else the last ordered item,
        /// else the most recent unsent item.
        /// </summary>
        private List<IOrderItem> GetTargetItems(TargetItemOptions options) {
            var order = userState.CurrentOrder;

            if(order == null) {
                messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.NoCurrentOrder);

                return null;
            }

            // The view supplies what is selected and the order resolves those ids to items, so
            // both must be present.
            var orderView = orderingUIState.GetCurrentOrderView();

            if(orderView == null) {
                messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.NoCurrentOrder);

                return null;
            }

            var targetItems = new List<IOrderItem>();

            //Gather selected items from current view.
            var idList = orderView.SelectedItems.Select(i => i.Id).ToList();

            // Selected ids not found on the order are skipped without a message.
            if(idList.Any()) { //There are some selected.
                foreach(var id in idList) {
                    var orderItem = order.GetItem(id);

                    if(orderItem != null) {
                        targetItems.Add(orderItem);
                    }
                }
            }

            // A selected modifier adds its owning item, skipping one already in the list as judged
            // by Contains, so two modifiers on one item add it once.
            if(options.HasFlag(TargetItemOptions.IncludeItemWhenModifierSelected)) {
                foreach(var modifier in orderView.SelectedModifiers.ToList()) {
                    var orderItem = order.GetItem(modifier.OrderItemId);

                    if(orderItem != null && !targetItems.Contains(orderItem)) {
                        targetItems.Add(orderItem);
                    }
                }
            }

            // Runs before the fallbacks, which add at most one item, so only a selection of two or
            // more items triggers SelectOnlyOneItem.
            if(options.HasFlag(TargetItemOptions.Single)) {
                if(targetItems.Count > 1) {
                    messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.SelectOnlyOneItem);

                    return null;
                }
            }

            if(targetItems.Count == 0) {
                // Nothing selected and a last ordered id recorded: if that item is gone from the
                // order, null is returned without a message instead of trying the unsent item.
                if(orderingUIState.LastOrderItemId != default) {
                    var orderItem = order.GetItem(orderingUIState.LastOrderItemId.Value);

                    if(orderItem == null) {
                        return null;
                    }

                    targetItems.Add(orderItem);

                    // Selecting the fallback item in the view keeps the screen in step with the
                    // item the function acts on.
                    orderView.SetItemSelection(orderItem.Id, true, false, false);
                }
            }

            // Last resort; with no unsent item on the order the list stays empty.
            if(targetItems.Count == 0) {
                var mostRecentItem = order.GetMostRecentUnsentItem();

                if(mostRecentItem != null) {
                    targetItems.Add(mostRecentItem);

                    orderView.SetItemSelection(mostRecentItem.Id, true, false, false);
                }
            }

            return targetItems;
        }

        /// <summary>
        /// Always adds Single, so two or more selected items give null after SelectOnlyOneItem, and
        /// an empty list gives null with no message; Count is exactly one when Single() runs.
        /// </summary>
        public IOrderItem GetWorkingItem(TargetItemOptions options = TargetItemOptions.None) {
            var targetItems = GetTargetItems(options | TargetItemOptions.Single);

            if(targetItems == null) {
                return null;
            } else if(targetItems.Count == 0) {
                return null;
            } else {
                return targetItems.Single();
            }
        }

        /// <summary>
        /// Awaits the bank lookup for the employee and shows EmployeeDoesNotHaveBank when there is
        /// none.
        /// </summary>
        public async Task<IBank> GetBankAsync(IEmployee employee) {
            var bank = await userOrderingService.GetBankAsync(employee);

            if(bank == null) {
                await messageDialogService.PromptErrorAsync(Shell.Resources.ButtonFunctions.EmployeeDoesNotHaveBank);

                return null;
            }

            return bank;
        }

        /// <summary>
        /// A default tenderId makes the user pick among all tenders sorted by name, and a null
        /// choice returns null with no message; any other id must name an existing, active tender.
        /// </summary>
        public async Task<Tender> GetTenderAsync(Guid tenderId) {
            if(tenderId == default) {
                var buttons = new List<ButtonChoice>();

                foreach(var tempDestination in settingsService.GetTenders().OrderBy(i=>i.Name)) {
                    buttons.Add(new ButtonChoice() { Label = tempDestination.Name,Tag=tempDestination});
                }

                var button = await inputDialogService.OpenButtonPromptAsync(Shell.Resources.ButtonFunctions.SelectATender, buttons);

                if(button == default) {
                    return null;
                }

                return button as Tender;
            } else {
                var tender = settingsService.GetTender(tenderId);

                if(tender == null) {
                    await messageDialogService.PromptErrorAsync(Shell.Resources.ButtonFunctions.InvalidTender);

                    return null;
                }

                if(!tender.Active) {
                    await messageDialogService.PromptErrorAsync(Shell.Resources.ButtonFunctions.TenderIsInactive);

                    return null;
                }

                return tender;
            }
        }

        public async Task<Tender> GetCashTenderAsync() {
            // Tender type and IdentityType.Cash are compared as ints, so their numeric values must
            // line up; the first default cash tender found must also be active.
            var tender = settingsService.GetTenders().Where(i => (int)i.Type == (int)IdentityType.Cash && i.Default).FirstOrDefault();

            if(tender == null) {
                await messageDialogService.PromptErrorAsync(Shell.Resources.ButtonFunctions.NoDefaultCashTender);

                return null;
            }

            if(!tender.Active) {
                await messageDialogService.PromptErrorAsync(Shell.Resources.ButtonFunctions.TenderIsInactive);

                return null;
            }

            return tender;
        }

        /// <summary>
        /// Items unknown to the ordering state count as available; a known item must not be flagged
        /// unavailable and needs at least the requested quantity, so 2 remaining against 3
        /// requested fails.
        /// </summary>
        public bool IsItemAvailable(Guid itemId, int quantity) {
            var item = orderingState.GetItem(itemId);

            if(item != default) {
                if(item.Unavailable) {
                    messageDialogService.PromptErrorAsync(Shell.Resources.ButtonFunctions.ItemIsUnavailable);

                    return false;
                }

                if(item.QuantityRemaining < quantity) {
                    messageDialogService.PromptErrorAsync(Shell.Resources.ButtonFunctions.ItemInsufficientQuantityRemaining);

                    return false;
                }
            }

            return true;
        }

        #endregion Methods
    }
}
