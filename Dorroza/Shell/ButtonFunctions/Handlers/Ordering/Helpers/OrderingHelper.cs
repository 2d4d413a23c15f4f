/*
 * Carries out order changes for button functions: it gathers context through IValidationHelper,
 * builds a command object, sends it to the ordering service and shows failures through the message
 * dialog. Each method returns false when a validation step fails, a prompt yields nothing, or the
 * service throws an OrderingException, whose message is shown; otherwise it returns true. Some
 * successes also update shared state: a new tab becomes the current party, and an ordered item
 * becomes the UI's last ordered item with the pending quantity reset to 1.
 */
using Dorroza.Application;
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.State;
using Dorroza.Ordering.User;
using Dorroza.Shell.Models.OrderViews;
using Dorroza.Shell.Scripting;
using Dorroza.Shell.Services.CashDrawer;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.Modifier;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.Services.UI;
using Dorroza.Shell.TemporarySettings;
using Item = Dorroza.Shell.TemporarySettings.Item;
using Dorroza.Shell.Views.Components;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;
using NewOrder = Dorroza.Ordering.Services.NewOrder;
using NewOrderItem = Dorroza.Ordering.Services.NewOrderItem;

namespace Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers {
    public class OrderingHelper : IOrderingHelper {
        #region Fields

        private readonly IInputDialogService inputDialogService;
        private readonly IMessageDialogService messageDialogService;
        private readonly IOrderingService orderingService;
        private readonly ISettingsService settingsService;
        private readonly IOrderingState orderingState;
        private readonly IDeviceHost deviceHost;
        private readonly IOrderingUIState orderingUIState;
        private readonly IModifierService modifierService;
        private readonly IValidationHelper validationHelper;
        private readonly ICashDrawerService cashDrawerService;
        private readonly IUserOrderingService userService;

        #endregion Fields

        #region Constructors

        public OrderingHelper(IInputDialogService inputDialogService, IMessageDialogService messageDialogService, IOrderingService orderingService, ISettingsService settingsService, IOrderingState orderingState, IDeviceHost deviceHost, IOrderingUIState orderingUIState, IModifierService modifierService, IValidationHelper validationHelper, ICashDrawerService cashDrawerService, IUserOrderingService userService) {
            this.inputDialogService = inputDialogService;
            this.messageDialogService = messageDialogService;
            this.orderingService = orderingService;
            this.settingsService = settingsService;
            this.orderingState = orderingState;
            this.deviceHost = deviceHost;
            this.orderingUIState = orderingUIState;
            this.modifierService = modifierService;
            this.validationHelper = validationHelper;
            this.cashDrawerService = cashDrawerService;
            this.userService = userService;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// includesSentItems picks one path for the whole list: true voids every listed item with a
        /// chosen reason, the employee and their bank, while false deletes them with only the order
        /// and item ids.
        /// </summary>
        public async Task<bool> DeleteItems(Guid orderId, List<Guid> itemsToDelete, bool includesSentItems) {
            if(includesSentItems) {
                var buttons = new List<ButtonChoice>();

                // Void reasons become buttons sorted by name, each tagged with its VoidReason; the
                // prompt result is then read as that VoidReason.
                foreach(var tempVoidReason in settingsService.GetVoidReasons().OrderBy(i => i.Name)) {
                    buttons.Add(new ButtonChoice() { Label = tempVoidReason.Name, Tag = tempVoidReason });
                }

                var button = await inputDialogService.OpenButtonPromptAsync(Shell.Resources.ButtonFunctions.SelectVoidReason, buttons);

                // A null result returns false before any employee, bank or void work happens.
                if(button == default) {
                    return false;
                }

                var voidReasonId = (button as Dorroza.Ordering.Settings.Site.VoidReason).Id;
                // ValidationHelper shows its own errors for a missing employee or bank, so these
                // checks just return false.
                var employee = validationHelper.GetEmployee();

                if(employee == null) {
                    return false;
                }

                var bank = await validationHelper.GetBankAsync(employee);

                if(bank == null) {
                    return false;
                }

                // DeviceId here is the raw host number, and Time is the current local time with
                // its offset.
                var voidItemsFromOrder = new VoidItemsFromOrder {
                    BankId = bank.Id,
                    DeviceId = deviceHost.Number,
                    EmployeeId = employee.Id,
                    OrderId = orderId,
                    OrderItemIds = itemsToDelete,
                    Time = DateTimeOffset.Now,
                    VoidReasonId = voidReasonId,
                };

                // Only OrderingException is caught and shown; any other exception propagates to
                // the caller.
                try {
                    await orderingService.VoidItemsFromOrderAsync(voidItemsFromOrder);
                } catch(OrderingException exception) {
                    await messageDialogService.PromptErrorAsync(exception.Message);

                    return false;
                }

                return true;
            } else {
                var deleteItemsFromOrder = new DeleteItemsFromOrder {
                    OrderId = orderId,
                    OrderItemIds = itemsToDelete,
                };

                try {
                    await orderingService.DeleteItemsFromOrderAsync(deleteItemsFromOrder);
                } catch(OrderingException exception) {
                    await messageDialogService.PromptErrorAsync(exception.Message);

                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Creates a tab order under the caller's orderId and tabName, then makes that same Guid
        /// the user's current party.
        /// </summary>
        public async Task<bool> NewTabAsync(Guid orderId, string tabName) {
            // Device settings are looked up by a byte number, hence the cast; unlike the void
            // path, DeviceId below is this settings record's Id.
            var device = settingsService.GetDevice((byte)deviceHost.Number);
            var employee = validationHelper.GetEmployee();

            if(employee == null) {
                return false;
            }

            // The area is the first configured one and the destination is the one assigned to this
            // device, both resolved through ValidationHelper.
            var area = validationHelper.GetArea();

            if(area == null){
                return false;
            }

            var destination = validationHelper.GetDestination();

            if(destination == null) {
                return false;
            }

            var newOrder = new NewOrder {
                AreaId = area.Id,
                DestinationId = destination.Id,
                DeviceId = device.Id,
                EmployeeId = employee.Id,
                IsTab = true,
                Name = tabName,
                OrderId = orderId,
                Ordinal = 1,
                Time = DateTimeOffset.Now,
            };

            try {
                await orderingService.CreateOrderAsync(newOrder);
            } catch(OrderingException exception) {
                await messageDialogService.PromptErrorAsync(exception.Message);

                return false;
            }

            // Runs only after the create succeeds, so on failure this method leaves the current
            // party alone.
            await userService.SetCurrentPartyAsync(orderId);

            return true;
        }

        /// <summary>
        /// Checks stock, posts the item under a freshly generated entry id, records that id as the
        /// last ordered item, resets the pending quantity to 1, and runs the modify flow when the
        /// item has required modifiers.
        /// </summary>
        public async Task<bool> OrderItemAsync(Guid orderId, Item item, decimal price, int quantity, byte? seat, Guid? courseId) {
            // IsItemAvailable shows its own message; items not found in the ordering state pass
            // this check.
            if(!validationHelper.IsItemAvailable(item.Id, quantity)) {
                return false;
            }

            // Generated here so the same id is both the EntryId sent to the service and the
            // LastOrderItemId kept below.
            var newOrderItemId = Guid.NewGuid();

            var newOrderItem = new NewOrderItem {
                CourseId = courseId,
                Description = item.Name,
                EntryId = newOrderItemId,
                ItemId = item.Id,
                OrderId = orderId,
                Price = price,
                Quantity = quantity,
                Seat = seat,
                Time = DateTimeOffset.Now,
            };

            try {
                await orderingService.OrderItemAsync(newOrderItem);
            } catch(OrderingException exception) {
                await messageDialogService.PromptErrorAsync(exception.Message);

                return false;
            }

            // GetTargetItems in ValidationHelper falls back to LastOrderItemId when nothing is
            // selected, so the next button targets this item by default.
            orderingUIState.LastOrderItemId = newOrderItemId;
            orderingUIState.Quantity = 1;

            // ModifyHandler is built from this helper's services and invoked with null parameters;
            // its result is not checked, so the method returns true either way.
            if(modifierService.ItemHasRequiredModifiers(item.Id)) {
                var modifyHandler = new ModifyHandler(orderingService, modifierService, orderingUIState, messageDialogService, validationHelper);

                await modifyHandler.InvokeAsync(null);
            }

            return true;
        }

        /// <summary>
        /// Collects every split piece sharing the selected item's SplitItemId across all orders of
        /// the party and sends them as one recombine request by the current employee.
        /// </summary>
        public async Task<bool> RecombineItem(Guid partyId, Guid orderId, Guid orderItemId) {
            // The party is looked up by the given id in the ordering state, not taken from the
            // user's current party.
            var party = orderingState.GetParty(partyId);

            if(party == null) {
                await messageDialogService.PromptErrorAsync(Shell.Resources.ButtonFunctions.NoCurrentParty);

                return false;
            }

            var order = party.GetOrder(orderId);

            if(order == null) {
                await messageDialogService.PromptErrorAsync(Shell.Resources.ButtonFunctions.NoCurrentOrder);

                return false;
            }

            // Each check shows its own message and stops: the order must be open, and the item
            // must exist, be split and be sent.
            if(order.IsClosed) {
                await messageDialogService.PromptErrorAsync(Shell.Resources.ButtonFunctions.CannotRecombineItemsOnAClosedOrder);

                return false;
            }

            var selectedItem = order.GetItem(orderItemId);

            if(selectedItem == null) {
                await messageDialogService.PromptErrorAsync(Shell.Resources.ButtonFunctions.ItemNotFoundOnOrder);

                return false;
            }

            if(!selectedItem.IsSplit) {
                await messageDialogService.PromptErrorAsync(Shell.Resources.ButtonFunctions.CanOnlyCombineSplitItems);

                return false;
            }

            if(!selectedItem.IsSent) {
                await messageDialogService.PromptErrorAsync(Shell.Resources.ButtonFunctions.CanOnlySplitSentItems);

                return false;
            }

            var employee = validationHelper.GetEmployee();

            if(employee == null) {
                return false;
            }

            var recombineItemOnOrder = new RecombineItemOnOrder {
                ApprovedByEmployeeId = default,
                EmployeeId = employee.Id,
            };

            // Scans all orders of the party, not only orderId, and matches any item with a
            // positive SplitCount and the same SplitItemId; pieces on two orders give two details,
            // one per order item.
            foreach(var tempOrder in party.Orders) {
                foreach(var tempItem in tempOrder.Items) {
                    if(tempItem.SplitCount > 0 && (tempItem.SplitItemId == selectedItem.SplitItemId)) {
                        var newDetail = new RecombineItemDetail {
                            OrderId = tempOrder.Id,
                            OrderItemId = tempItem.Id,
                        };

                        recombineItemOnOrder.Details.Add(newDetail);
                    }
                }
            }

            try {
                await orderingService.RecombineItemOnOrderAsync(recombineItemOnOrder);
            } catch(OrderingException exception) {
                await messageDialogService.PromptErrorAsync(exception.Message);

                return false;
            }

            return true;
        }

        #endregion Methods
    }
}
