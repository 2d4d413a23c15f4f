/*
 * Keeps one configurable ordering-panel button in step with the current order, party, selection,
 * item stock and ordering UI state. It does this by setting Disabled, Text and five corner badges.
 * OnParametersSet calls Initialize, which drops the previous pass's handlers, hides the badges and
 * copies the label. It then subscribes to UI and selection events and runs the per-function
 * initializer chosen by the Settings.Function string. Later events and the base-class order and
 * party callbacks funnel into Update with an UpdateType, which dispatches on the same string to a
 * per-function Update method; most of those return at once for update types they ignore. A click
 * passes Settings to ButtonFunctionProcessor, and Dispose detaches handlers through
 * DetachHandlers.
 */
using Dorroza.Application;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Ordering.State;
using Dorroza.Shell.ButtonFunctions.Handlers.Helpers;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using Dorroza.Shell.Models;
using Dorroza.Shell.Models.OrderViews;
using Dorroza.Shell.Services.Modifier;
using Dorroza.Shell.Services.UI;
using Dorroza.Shell.TemporarySettings;
using CashDrawer = Dorroza.Shell.TemporarySettings.CashDrawer;
using Item = Dorroza.Shell.TemporarySettings.Item;
using Dorroza.Shell.TemporarySettings.PanelControls;
using Dorroza.Shell.Views.Bases;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System.Text;

namespace Dorroza.Shell.Views.Components.PanelControls
{
	public partial class ButtonComponent
		: BaseOrderingComponent
	{
		/// <summary>
		/// Backing field for Disabled, written only through the property setter so that each real
		/// change queues one render request.
		/// </summary>
		private bool _disabled;
        /// <summary>
        /// Ordering-state item whose ItemChanged event this button listens to. It is set only by
        /// the OrderItem and OrderModifier initializers and cleared again by DetachHandlers.
        /// </summary>
        private IItem? _stateItem;
        /// <summary>
        /// Settings item id resolved by the OrderItem and OrderModifier initializers.
        /// UpdateOrderItem does nothing while it is null, and UpdateOrderModifier compares
        /// order-line modifiers against it.
        /// </summary>
        private Guid? _itemId;
        /// <summary>
        /// Modifier code looked up once in InitializeModifierCode from the configured parameters.
        /// UpdateModifierCode disables the button while it is null and compares its Id with the UI
        /// state's active code.
        /// </summary>
        private ModifierCode? _modifierCode;

        #region Dependency Injection Services

        /// <summary>
        /// Layout settings for this button: Function picks the behaviour, Text the label,
        /// Parameters the function-specific data, and Width, Height, Left and Top the position.
        /// Parameters is cast explicitly to the type each function expects, so a parameters object
        /// of another type throws InvalidCastException at that cast.
        /// </summary>
        [Parameter]
        public Button Settings { get; set; } = null!;

        /// <summary>
        /// Answers whether an item has required modifiers, which sets the top-right badge on
        /// OrderItem and OrderModifier buttons.
        /// </summary>
        [Inject]
        public IModifierService ModifierService { get; set; } = null!;

        /// <summary>
        /// Supplies the device number that the AssignCashDrawer rule uses to find the drawers
        /// attached to this device.
        /// </summary>
        [Inject]
        public IDeviceHost DeviceHost { get; set; } = null!;

        /// <summary>
        /// Supplies the current employee; the StartBank rule disables the button when it returns
        /// null.
        /// </summary>
        [Inject]
        public IValidationHelper ValidationHelper { get; set; } = null!;

        /// <summary>
        /// Checks whether the current employee holds StartBank access for the StartBank rule.
        /// </summary>
        [Inject]
        public IAccessHelper AccessHelper { get; set; } = null!;

        #endregion
        #region Computed Properties

        /// <summary>
        /// Whether the button is disabled. The per-function rules write it as they evaluate, and
        /// some leave it unchanged on certain paths, so its value can carry over from an earlier
        /// pass.
        /// </summary>
        public bool Disabled
        {
            get => _disabled;
            set
            {
                // Comparing first means the frequent repeated writes of the same value queue no
                // extra renders.
                if (_disabled != value)
                {
                    _disabled = value;
                    // InvokeAsync runs StateHasChanged on the renderer's synchronization context,
                    // which matters because the event handlers that set this property may be
                    // raised from other code paths. The returned task is discarded so the setter
                    // stays synchronous.
                    _ = InvokeAsync(StateHasChanged);
                }
            }
        }

        /// <summary>
        /// Inline CSS that places the button absolutely within its panel; it is rebuilt from the
        /// current Settings on every read.
        /// </summary>
        public string ContainerStyle
        {
            get
            {
                StringBuilder builder = new();

                builder.Append("position: absolute; ");
                // Example: Width 120, Height 80, Left 10 and Top 20 give "position: absolute;
                // width: 120px; height: 80px; left: 10px; Left; top: 20px;" after the prefix.
                builder.AppendFormat("width: {0}px; height: {1}px; left: {2}px; Left; top: {3}px;",
                    Settings.Width, Settings.Height, Settings.Left, Settings.Top);

                return builder.ToString();
            }
        }

        /// <summary>
        /// Label shown on the button. Initialize copies it from Settings.Text. The DynamicModifier
        /// rule replaces it with an ingredient name, and the Payment rule replaces it with the
        /// balance when no fixed text is configured.
        /// </summary>
        public string? Text { get; private set; }

        /// <summary>
        /// The five badges are changed in place by the rule methods. A change appears only after
        /// the next render, which is why several rules request one explicitly.
        /// </summary>
        public ButtonBadge BadgeTopLeft { get; set; } = new ButtonBadge();
        public ButtonBadge BadgeTopRight { get; set; } = new ButtonBadge();
        public ButtonBadge BadgeBottomLeft { get; set; } = new ButtonBadge();
        public ButtonBadge BadgeBottomRight { get; set; } = new ButtonBadge();
        public ButtonBadge BadgeBottomCenter { get; set; } = new ButtonBadge();

        #endregion
        #region Base Overrides

        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);
        }

        /// <summary>
        /// Blazor calls this on first render and again whenever the parent supplies parameters.
        /// Initialize therefore runs each time and rebuilds the handlers, badges and enablement
        /// from the current Settings.
        /// </summary>
        protected override void OnParametersSet()
        {
            base.OnParametersSet();

            Initialize();
        }
        #endregion
        #region Event Handling

        /// <summary>
        /// Runs the configured function by passing the whole Settings object to
        /// ButtonFunctionProcessor and awaiting it.
        /// </summary>
        private async Task ButtonClickedAsync()
        {
            await ButtonFunctionProcessor.ProcessAsync(Settings);
        }

        /// <summary>
        /// Handler for the ordering UI state's UIUpdated event, attached in Initialize only when a
        /// function is set. Only the ModifierCode, Quantity and Seat rules act on UIUpdated, plus
        /// OrderItem, whose update ignores the type, and unknown functions.
        /// </summary>
        protected void OnUIUpdated(object? sender, UIUpdatedEventArgs args)
        {
            try
            {
                Update(UpdateType.UIUpdated);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{nameof(ButtonComponent)} Error");
                // The error dialog is started through InvokeAsync and not awaited, so the event
                // handler returns without waiting for the user.
                _ = InvokeAsync(() => MessageDialogService.PromptErrorAsync(ex.Message));
            }
        }

        /// <summary>
        /// Base-class callback for a new current order. The handler is removed before it is added,
        /// so repeated calls leave one subscription on the current order instead of stacking
        /// duplicates. This runs even for a button with no function, whose Update then returns at
        /// once.
        /// </summary>
        protected override async Task OnOrderChangedAsync()
        {
            if (Order is not null)
            {
                Order.SelectionsChanged -= Order_SelectionsChanged;
                Order.SelectionsChanged += Order_SelectionsChanged;
            }

            // Order-based rules react to OrderChanged. AssignCashDrawer, ItemAvailability,
            // LookupOrder, StartBank and the party rules return at once for it.
            Update(UpdateType.OrderChanged);

            await base.OnOrderChangedAsync();
        }

        /// <summary>
        /// Same resubscription as OnOrderChangedAsync, followed by an OrderUpdated pass. The change
        /// type passed in is handed only to the base class; the button rules do not read it.
        /// </summary>
        protected override async Task OnOrderUpdatedAsync(OrderChangedType type)
        {
            if (Order is not null)
            {
                Order.SelectionsChanged -= Order_SelectionsChanged;
                Order.SelectionsChanged += Order_SelectionsChanged;
            }

            Update(UpdateType.OrderUpdated);

            await base.OnOrderUpdatedAsync(type);
        }

        /// <summary>
        /// Base-class callback for a new current party; the party rules read Party themselves.
        /// </summary>
        protected override async Task OnPartyChangedAsync()
        {
            // Party updates reach the AddOrderToParty, CloseTable, MoveParty, NameParty and
            // SendParty rules. The other known functions return at once, except OrderItem, whose
            // update ignores the type.
            Update(UpdateType.PartyChanged);

            await base.OnPartyChangedAsync();
        }

        protected override async Task OnPartyUpdatedAsync(PartyChangedType type)
        {
            Update(UpdateType.PartyUpdated);

            await base.OnPartyUpdatedAsync(type);
        }

        /// <summary>
        /// Handler for the current order's SelectionsChanged event. Only the selection-dependent
        /// rules act on SelectionsChanged, and errors escaping Update are logged and shown as in
        /// OnUIUpdated.
        /// </summary>
        private void Order_SelectionsChanged(object? sender, EventArgs e)
        {
            try
            {
                Update(UpdateType.SelectionsChanged);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{nameof(ButtonComponent)} Error");
                _ = InvokeAsync(() => MessageDialogService.PromptErrorAsync(ex.Message));
            }
        }

        /// <summary>
        /// Raised by the ordering-state item when its stock data changes. The event's item goes
        /// straight to the stock badge logic, and a render is requested because badge changes do
        /// not pass through the Disabled setter.
        /// </summary>
        private void StateItem_ItemChanged(object? sender, ItemChangedEventArgs e)
        {
            UpdateItemAvailability(e.Item);
            _ = InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Removes the handlers that Initialize attaches, so each parameter set leaves one of each
        /// and a disposed button keeps none.
        /// </summary>
        private void DetachHandlers()
        {
            OrderingUIState.UIUpdated -= OnUIUpdated;
            if (Order is not null)
            {
                Order.SelectionsChanged -= Order_SelectionsChanged;
            }
            if (_stateItem is not null)
            {
                _stateItem.ItemChanged -= StateItem_ItemChanged;
                // Clearing the reference means a second detach does nothing, and the next
                // Initialize starts with no tracked item.
                _stateItem = null;
            }
        }

        public override void Dispose()
        {
            // Handlers are removed before base disposal so that no event reaches this component
            // afterwards.
            DetachHandlers();
            base.Dispose();
        }

        #endregion
        /// <summary>
        /// Initializes the <see cref="ButtonComponent"/>.
        /// </summary>
        public void Initialize()
        {
            // Initialize runs on every parameter set, so the handlers of the last pass go first.
            DetachHandlers();

            // Reset the badges.
            ResetBadges();

            // Set the text.
            Text = Settings.Text;

            // Disable until the function is initialized.
            Disabled = string.IsNullOrEmpty(Settings.Function);

            // Check that there's a function set.
            if (string.IsNullOrEmpty(Settings.Function))
            {
                // With no function, the button stays disabled and no UI or item handlers are
                // attached; Update also returns at once for such a button.
                return;
            }

            // Handle the UIUpdated event.
            OrderingUIState.UIUpdated += OnUIUpdated;

            // Register for the SelectionsChanged event if the order is already opened.
            if (Order is not null)
            {
                // When no order is open yet, OnOrderChangedAsync attaches this handler once an
                // order arrives.
                Order.SelectionsChanged += Order_SelectionsChanged;
            }

            // Check that there's a function. If there is, perform the underlying initialization.
            switch (Settings.Function)
            {
                // Each case runs its initializer, which mostly forwards to the matching Update
                // method with UpdateType.All so that every rule is evaluated once. The case
                // strings are compared exactly, including letter case, against Settings.Function.
                case "AddOrderToParty":
                    InitializeAddOrderToParty();
                    break;
                case "AssignCashDrawer":
                    InitializeAssignCashDrawer();
                    break;
                case "ClearItemMessage":
                    InitializeClearItemMessage();
                    break;
                case "CloseOrder":
                    InitializeCloseOrder();
                    break;
                case "CloseTable":
                    InitializeCloseTable();
                    break;
                case "Course":
                    InitializeCourse();
                    break;
                case "Delete":
                    InitializeDelete();
                    break;
                case "DeleteAll":
                    InitializeDeleteAll();
                    break;
                case "Destination":
                    InitializeDestination();
                    break;
                case "Discount":
                    InitializeDiscount();
                    break;
                // This case matches the string DynamicModifer exactly, the same string used in the
                // Update switch, so the setting must carry that spelling.
                case "DynamicModifer":
                    InitializeDynamicModifier();
                    break;
                case "HoldItems":
                    InitializeHoldItems();
                    break;
                case "ItemAvailability":
                    InitializeItemAvailability();
                    break;
                case "LookupOrder":
                    InitializeLookupOrder();
                    break;
                case "ModifierCode":
                    InitializeModifierCode();
                    break;
                case "Modify":
                    InitializeModify();
                    break;
                case "Quantity":
                    InitializeQuantity();
                    break;
                case "MoveParty":
                    InitializeMoveParty();
                    break;
                case "NameParty":
                    InitializeNameParty();
                    break;
                case "OrderItem":
                    InitializeOrderItem();
                    break;
                case "OrderItemBySKU":
                    InitializeOrderItemBySKU();
                    break;
                case "OrderModifier":
                    InitializeOrderModifier();
                    break;
                case "Payment":
                    InitializePayment();
                    break;
                case "PrintOrder":
                    InitializePrintOrder();
                    break;
                case "QuickCash":
                    InitializeQuickCash();
                    break;
                case "RecombineItem":
                    InitializeRecombineItem();
                    break;
                case "ReleaseItems":
                    InitializeReleaseItems();
                    break;
                case "ReopenOrder":
                    InitializeReopenOrder();
                    break;
                case "RepeatItem":
                    InitializeRepeatItem();
                    break;
                case "Seat":
                    InitializeSeat();
                    break;
                case "SendOrder":
                    InitializeSendOrder();
                    break;
                case "SendParty":
                    InitializeSendParty();
                    break;
                case "SetItemMessage":
                    InitializeSetItemMessage();
                    break;
                case "SplitBySeat":
                    InitializeSplitBySeat();
                    break;
                case "SplitItem":
                    InitializeSplitItem();
                    break;
                case "SplitOrder":
                    InitializeSplitOrder();
                    break;
                case "StartBank":
                    InitializeStartBank();
                    break;
                case "Surcharge":
                    InitializeSurcharge();
                    break;
                case "ToggleOrderTaxExempt":
                    InitializeToggleOrderTaxExempt();
                    break;
                // An unrecognised function is simply enabled here, and the matching default in
                // Update keeps it enabled on every later update.
                default:
                    Disabled = false;
                    break;
            }
        }

        /// <summary>
        /// Routes one event to the rule of the configured function. State is Processing while the
        /// rule runs, Error if it throws, and Rendered after a clean pass. The exception is
        /// swallowed here, so the callers' catch blocks only see failures outside this try.
        /// </summary>
        private void Update(UpdateType updateType)
        {
            // Check that the function is set.
            if (string.IsNullOrEmpty(Settings.Function))
            {
                return;
            }

            State = ComponentState.Processing;

            try
            {
                // Check that there is a function. If there is, perform the update.
                switch (Settings.Function)
                {
                    // These cases mirror the Initialize switch. A function added to only one of
                    // them falls to a default case there and is just enabled.
                    case "AddOrderToParty":
                        UpdateAddOrderToParty(updateType);
                        break;
                    case "AssignCashDrawer":
                        UpdateAssignCashDrawer(updateType);
                        break;
                    case "ClearItemMessage":
                        UpdateClearItemMessage(updateType);
                        break;
                    case "CloseOrder":
                        UpdateCloseOrder(updateType);
                        break;
                    case "CloseTable":
                        UpdateCloseTable(updateType);
                        break;
                    case "Course":
                        UpdateCourse(updateType);
                        break;
                    case "Delete":
                        UpdateDelete(updateType);
                        break;
                    case "DeleteAll":
                        UpdateDeleteAll(updateType);
                        break;
                    case "Destination":
                        UpdateDestination(updateType);
                        break;
                    case "Discount":
                        UpdateDiscount(updateType);
                        break;
                    case "DynamicModifer":
                        UpdateDynamicModifier(updateType);
                        break;
                    case "HoldItems":
                        UpdateHoldItems(updateType);
                        break;
                    case "ItemAvailability":
                        UpdateItemAvailability(updateType);
                        break;
                    case "LookupOrder":
                        UpdateLookupOrder(updateType);
                        break;
                    case "ModifierCode":
                        UpdateModifierCode(updateType);
                        break;
                    case "Modify":
                        UpdateModify(updateType);
                        break;
                    case "Quantity":
                        UpdateQuantity(updateType);
                        break;
                    case "MoveParty":
                        UpdateMoveParty(updateType);
                        break;
                    case "NameParty":
                        UpdateNameParty(updateType);
                        break;
                    case "OrderItem":
                        UpdateOrderItem(updateType);
                        break;
                    case "OrderItemBySKU":
                        UpdateOrderItemBySKU(updateType);
                        break;
                    case "OrderModifier":
                        UpdateOrderModifier(updateType);
                        break;
                    case "Payment":
                        UpdatePayment(updateType);
                        break;
                    case "PrintOrder":
                        UpdatePrintOrder(updateType);
                        break;
                    case "QuickCash":
                        UpdateQuickCash(updateType);
                        break;
                    case "RecombineItem":
                        UpdateRecombineItem(updateType);
                        break;
                    case "ReleaseItems":
                        UpdateReleaseItems(updateType);
                        break;
                    case "ReopenOrder":
                        UpdateReopenOrder(updateType);
                        break;
                    case "RepeatItem":
                        UpdateRepeatItem(updateType);
                        break;
                    case "Seat":
                        UpdateSeat(updateType);
                        break;
                    case "SendOrder":
                        UpdateSendOrder(updateType);
                        break;
                    case "SendParty":
                        UpdateSendParty(updateType);
                        break;
                    case "SetItemMessage":
                        UpdateSetItemMessage(updateType);
                        break;
                    case "SplitBySeat":
                        UpdateSplitBySeat(updateType);
                        break;
                    case "SplitItem":
                        UpdateSplitItem(updateType);
                        break;
                    case "SplitOrder":
                        UpdateSplitOrder(updateType);
                        break;
                    case "StartBank":
                        UpdateStartBank(updateType);
                        break;
                    case "Surcharge":
                        UpdateSurcharge(updateType);
                        break;
                    case "ToggleOrderTaxExempt":
                        UpdateToggleOrderTaxExempt(updateType);
                        break;
                    default:
                        // Keeps unrecognised functions enabled, as Initialize does.
                        Disabled = false;
                        break;
                }
            }
            catch
            {
                // Disabled, Text and the badges keep whatever the rule had written before it
                // threw, and the button can show a half-updated state.
                State = ComponentState.Error;
                return;
            }

            State = ComponentState.Rendered;
        }

        #region Badge Handling

        /// <summary>
        /// Hides all five badges but keeps their icon, text, color and dot values, which later
        /// rules overwrite only where they set them.
        /// </summary>
        private void ResetBadges()
        {
            BadgeTopLeft.Visible = false;
            BadgeTopRight.Visible = false;
            BadgeBottomLeft.Visible = false;
            BadgeBottomRight.Visible = false;
            BadgeBottomCenter.Visible = false;
        }
        #endregion
        #region Button Functions

        #region AddOrderToParty

        private void InitializeAddOrderToParty()
        {
            UpdateAddOrderToParty(UpdateType.All);
        }

        /// <summary>
        /// Enabled only while an open party exists. Order and selection updates are ignored because
        /// the rule reads nothing from the order.
        /// </summary>
        private void UpdateAddOrderToParty(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.PartyChanged:
                case UpdateType.PartyUpdated:
                    break;
                default:
                    return;
            }

            // Check that there is an open party.
            if (Party is null || Party.Closed)
            {
                Disabled = true;
                return;
            }

            Disabled = false;
        }
        #endregion
        #region AssignCashDrawer

        private void InitializeAssignCashDrawer()
        {
            UpdateAssignCashDrawer(UpdateType.All);
        }

        /// <summary>
        /// Runs only for UpdateType.All, so the drawer list is read once per Initialize. Drawer
        /// changes show only after the next parameter set.
        /// </summary>
        private void UpdateAssignCashDrawer(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                    break;
                default:
                    return;
            }

            // Check that there's a cash drawer attached to this device.
            var device = SettingsService.GetDevice((byte)DeviceHost.Number);
            // The device comes from the host number cast to byte. Soft-deleted drawers are
            // dropped, and the button is enabled when one or more drawers remain for that device's
            // id.
            List<CashDrawer> cashDrawers = SettingsService.GetCashDrawers()
                .Where(i => !i.IsDeleted && i.DeviceId == device.Id)
                .ToList();

            Disabled = !cashDrawers.Any();
        }
        #endregion
        #region ClearItemMessage

        private void InitializeClearItemMessage()
        {
            UpdateClearItemMessage(UpdateType.All);
        }

        /// <summary>
        /// Enabled only when exactly one item of an open order is selected and it is unsent, not
        /// voided and has a message. With zero or several selected items no branch writes Disabled,
        /// so it keeps its previous value, which is false right after Initialize.
        /// </summary>
        private void UpdateClearItemMessage(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                case UpdateType.SelectionsChanged:
                    break;
                default:
                    return;
            }

            // Check that there's an order.
            if (Order is null ||
                Order.Closed)
            {
                Disabled = true;
                return;
            }

            // There must be only one selected item.
            List<Guid> selectedOrderItemIds = Order.SelectedItems.Select(i => i.Id).ToList();
            if (selectedOrderItemIds.Count == 1)
            {
                // The selected view's id is looked up again in Order.Items, so a selected item
                // that is no longer among the order's items disables the button.
                OrderItemView? orderItem = Order.Items.Where(i => i.Id == selectedOrderItemIds.FirstOrDefault()).FirstOrDefault();
                if (orderItem is null)
                {
                    Disabled = true;
                    return;
                }

                // The item needs to not be voided.
                if (orderItem.Voided)
                {
                    Disabled = true;
                    return;
                }

                if (orderItem.IsSent)
                {
                    Disabled = true;
                    return;
                }

                // The item needs to have a message to clear.
                if (string.IsNullOrEmpty(orderItem.Message))
                {
                    Disabled = true;
                    return;
                }

                Disabled = false;
            }
        }
        #endregion
        #region CloseOrder

        private void InitializeCloseOrder()
        {
            UpdateCloseOrder(UpdateType.All);
        }

        /// <summary>
        /// An open order defers to Order.CanClose; a missing or closed order disables the button.
        /// </summary>
        private void UpdateCloseOrder(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                    break;
                default:
                    return;
            }

            // Check that there's an order.
            if (Order is null ||
                Order.Closed)
            {
                Disabled = true;
                return;
            }

            Disabled = !Order.CanClose;
        }
        #endregion
        #region CloseTable

        private void InitializeCloseTable()
        {
            UpdateCloseTable(UpdateType.All);
        }

        /// <summary>
        /// Needs a party that sits at one or more tables. Unlike AddOrderToParty, a closed party
        /// still qualifies.
        /// </summary>
        private void UpdateCloseTable(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.PartyChanged:
                case UpdateType.PartyUpdated:
                    break;
                default:
                    return;
            }

            // Check that there is a party.
            if (Party is null)
            {
                Disabled = true;
                return;
            }

            // The party must be seated at a table.
            if (!Party.HasTables)
            {
                Disabled = true;
                return;
            }

            Disabled = false;
        }
        #endregion
        #region Course

        private void InitializeCourse()
        {
            UpdateCourse(UpdateType.All);
        }

        /// <summary>
        /// Enabled for exactly one selected item of an open order. Unlike the message rules, it
        /// does not check whether that item is sent or voided.
        /// </summary>
        private void UpdateCourse(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                case UpdateType.SelectionsChanged:
                    break;
                default:
                    return;
            }

            // Check that there's an order.
            if (Order is null ||
                Order.Closed)
            {
                Disabled = true;
                return;
            }

            // There must be only one selected item.
            List<Guid> selectedOrderItemIds = Order.SelectedItems.Select(i => i.Id).ToList();
            if (selectedOrderItemIds.Count != 1)
            {
                Disabled = true;
                return;
            }

            Disabled = false;
        }
        #endregion
        #region Delete

        private void InitializeDelete()
        {
            UpdateDelete(UpdateType.All);
        }

        /// <summary>
        /// Enabled when the open order has any unsent, non-voided item, selected or not. Otherwise,
        /// a selection of any kind keeps it enabled. Example: an order whose items are all sent,
        /// with one payment selected, stays enabled, while the same order with nothing selected is
        /// disabled.
        /// </summary>
        private void UpdateDelete(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                case UpdateType.SelectionsChanged:
                    break;
                default:
                    return;
            }

            if (Order is null || Order.Closed)
            {
                Disabled = true;
                return;
            }

            bool canDelete = Order.Items
                .Where(i => !i.IsSent && !i.Voided)
                .Any();

            if (!canDelete)
            {
                // With no deletable item, the button stays enabled only while an item, modifier,
                // payment or surcharge is selected to delete.
                if (!Order.SelectedItems.Any() &&
                    !Order.SelectedModifiers.Any() &&
                    !Order.SelectedPayments.Any() &&
                    !Order.SelectedSurcharges.Any())
                {
                    Disabled = true;
                    return;
                }
            }

            Disabled = false;
        }
        #endregion
        #region DeleteAll

        private void InitializeDeleteAll()
        {
            UpdateDeleteAll(UpdateType.All);
        }

        /// <summary>
        /// Checks for non-voided items, sent or not, then surcharges, then payments; the first hit
        /// enables the button. Selections are not consulted, so SelectionsChanged is ignored.
        /// </summary>
        private void UpdateDeleteAll(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                    break;
                default:
                    return;
            }

            if (Order is null || Order.Closed)
            {
                Disabled = true;
                return;
            }

            bool canDelete = Order.Items
                .Where(i => !i.Voided)
                .Any();

            if (!canDelete)
            {
                canDelete = Order.Surcharges.Any();
            }

            if (!canDelete)
            {
                canDelete = Order.Payments.Any();
            }

            if (!canDelete)
            {
                Disabled = true;
                return;
            }

            Disabled = false;
        }
        #endregion
        #region Destination

        private void InitializeDestination()
        {
            UpdateDestination(UpdateType.All);
        }

        /// <summary>
        /// Enabled for any open order; nothing about items or selection is checked.
        /// </summary>
        private void UpdateDestination(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                    break;
                default:
                    return;
            }

            // Check that there's an order.
            if (Order is null ||
                Order.Closed)
            {
                Disabled = true;
                return;
            }
            Disabled = false;
        }
        #endregion
        #region Discount

        private void InitializeDiscount()
        {
            UpdateDiscount(UpdateType.All);
        }

        /// <summary>
        /// Same open-order rule as Destination, with no check on items, existing discounts or
        /// selection.
        /// </summary>
        private void UpdateDiscount(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                    break;
                default:
                    return;
            }

            // check that there is an order.
            if (Order is null ||
                Order.Closed)
            {
                Disabled = true;
                return;
            }

            Disabled = false;
        }
        #endregion
        #region DynamicModifier

        private void InitializeDynamicModifier()
        {
            UpdateDynamicModifier(UpdateType.All);
        }

        /// <summary>
        /// Shows one ingredient of the single selected item. Parameters.Position picks the
        /// ingredient, Text becomes its name, and the top-left badge tells how the order line
        /// changed it against the item's default, with a quantity in the top-right badge. With zero
        /// or several selected items, Text stays empty, the badges stay hidden and Disabled keeps
        /// its previous value.
        /// </summary>
        private void UpdateDynamicModifier(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                case UpdateType.SelectionsChanged:
                    break;
                default:
                    return;
            }

            // The label is cleared first so it shows a name only when an ingredient resolves
            // further down.
            Text = string.Empty;

            // Check that there's an order.
            if (Order is null ||
                Order.Closed)
            {
                Disabled = true;
                return;
            }

            // A parameters object of another type throws at this cast; during Update that ends the
            // pass in the Error state.
            DynamicModifierParameters? parameters = (DynamicModifierParameters?)Settings.Parameters;
            if (parameters is null)
            {
                Disabled = true;
                return;
            }

            // A render is requested here because Text and the badges change without passing
            // through the Disabled setter.
            _ = InvokeAsync(StateHasChanged);

            // Perform the Sent check.
            BadgeTopLeft.Visible = false;
            BadgeTopRight.Visible = false;

            // There must be only one selected item.
            List<Guid> selectedOrderItemIds = Order.SelectedItems.Select(i => i.Id).ToList();
            // With anything other than exactly one selected item, Disabled and the badges keep the
            // values from the lines above.
            if (selectedOrderItemIds.Count == 1)
            {
                OrderItemView? orderItem = Order.Items.Where(i => i.Id == selectedOrderItemIds.FirstOrDefault()).FirstOrDefault();
                if (orderItem is null)
                {
                    Disabled = true;
                    return;
                }

                // The item must exist to have modifiers to set.
                Item? item = SettingsService.GetItem(orderItem.ItemId);
                if (item is null)
                {
                    Disabled = true;
                    return;
                }

                // The item must have ingredients
                if (item.Ingredients.Count >= parameters.Position)
                {
                    // The position is 1 based, but the array is 0 based.
                    Ingredient ingredient = item.Ingredients
                        .OrderBy(i => i.Position)
                        .ToArray()[parameters.Position - 1];

                    // Position is 1-based and counts through the ingredients sorted by their own
                    // Position. Example: ingredients at positions 5, 2 and 9 with a parameter of 2
                    // sort to 2, 5, 9, and index 1 picks the one at 5. A parameter above the
                    // ingredient count skips this block and leaves Text empty and Disabled
                    // unchanged, so Position is expected to be at least 1.
                    Item? ingredientItem = SettingsService.GetItem(ingredient.ItemId);
                    if (ingredientItem is null)
                    {
                        Disabled = true;
                        return;
                    }

                    Text = ingredientItem.Name;
                    Disabled = false;

                    // Determine if the ingredient exists in the modifiers.
                    OrderItemModifierView? modifier = orderItem.Modifiers
                        .Where(i => i.ItemId == ingredientItem.Id)
                        .FirstOrDefault();

                    // Only the first modifier whose item id equals the ingredient item's id is
                    // examined; further matches are ignored.
                    if (ingredient.IsIncluded)
                    {
                        // If the ingredient modifier does not exist, the ingredient was included
                        // by default. If the ingredient modifier does exist and it has NO, the
                        // ingredient was excluded by default.
                        BadgeTopLeft.Visible = true;
                        // For a default ingredient the badge starts with this icon in Primary
                        // color. A NO modifier swaps it for the icon and Error color used in the
                        // other NO branch below.
                        BadgeTopLeft.Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M9 16.17L4.83 12l-1.42 1.41L9 19 21 7l-1.41-1.41z\"/>";
                        BadgeTopLeft.Color = Color.Primary;

                        if (modifier is not null)
                        {
                            // A modifier without a code id, or whose id resolves to nothing, is
                            // treated as not NO.
                            ModifierCode? modifierCode = modifier.ModifierCodeId is not null ? SettingsService.GetModifierCode(modifier.ModifierCodeId.Value) : null;
                            if (modifierCode is not null && modifierCode.Type == ModifierCodeType.No)
                            {
                                BadgeTopLeft.Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.47 2 2 6.47 2 12s4.47 10 10 10 10-4.47 10-10S17.53 2 12 2zm5 13.59L15.59 17 12 13.41 8.41 17 7 15.59 10.59 12 7 8.41 8.41 7 12 10.59 15.59 7 17 8.41 13.41 12 17 15.59z\"/>";
                                BadgeTopLeft.Color = Color.Error;
                            }
                        }
                    }
                    else
                    {
                        // If the ingredient modifier does not exist, it was excluded by default.
                        // If the ingredient modifier exists and it's NO, then it was included by
                        // default. If the ingredient modifier exists and isn't NO, then it was
                        // excluded by default and included.
                        if (modifier is not null)
                        {
                            ModifierCode? modifierCode = modifier.ModifierCodeId is not null ? SettingsService.GetModifierCode(modifier.ModifierCodeId.Value) : null;
                            if (modifierCode is not null && modifierCode.Type == ModifierCodeType.No)
                            {
                                BadgeTopLeft.Visible = true;
                                BadgeTopLeft.Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.47 2 2 6.47 2 12s4.47 10 10 10 10-4.47 10-10S17.53 2 12 2zm5 13.59L15.59 17 12 13.41 8.41 17 7 15.59 10.59 12 7 8.41 8.41 7 12 10.59 15.59 7 17 8.41 13.41 12 17 15.59z\"/>";
                                BadgeTopLeft.Color = Color.Error;
                            }
                            else
                            {
                                // Any modifier whose code is missing or not of type No marks the
                                // ingredient as added, in Success color.
                                BadgeTopLeft.Visible = true;
                                BadgeTopLeft.Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M9 16.17L4.83 12l-1.42 1.41L9 19 21 7l-1.41-1.41z\"/>";
                                BadgeTopLeft.Color = Color.Success;

                                // The quantity badge appears only above one; it was hidden above
                                // before each check.
                                if (modifier.Quantity > 1)
                                {
                                    // Example: a modifier quantity of 2 shows "2"; a quantity of 1
                                    // leaves the badge hidden from the reset above.
                                    BadgeTopRight.Visible = true;
                                    BadgeTopRight.Text = modifier.Quantity.ToString();
                                    BadgeTopRight.Color = Color.Success;
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region HoldItems

        private void InitializeHoldItems()
        {
            UpdateHoldItems(UpdateType.All);
        }

        /// <summary>
        /// Enabled when the open order has any item that is unsent, not voided and not yet held.
        /// Selections do not matter, so SelectionsChanged is ignored.
        /// </summary>
        private void UpdateHoldItems(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                    break;
                default:
                    return;
            }

            // Check that there's an order.
            if (Order is null ||
                Order.Closed)
            {
                Disabled = true;
                return;
            }

            bool canHold = Order.Items
                .Where(i => !i.IsSent && !i.Voided && !i.Held)
                .Any();

            if (!canHold)
            {
                Disabled = true;
                return;
            }

            Disabled = false;
        }
        #endregion
        #region ItemAvailability

        private void InitializeItemAvailability()
        {
            UpdateItemAvailability(UpdateType.All);
        }

        /// <summary>
        /// Enabled once at initialization with no further checks. This overload is separate from
        /// UpdateItemAvailability(IItem?), which drives the stock badge of item buttons.
        /// </summary>
        private void UpdateItemAvailability(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                    break;
                default:
                    return;
            }

            Disabled = false;
        }
        #endregion
        #region LookupOrder

        private void InitializeLookupOrder()
        {
            UpdateLookupOrder(UpdateType.All);
        }

        /// <summary>
        /// Enabled at initialization whether or not an order exists; later updates leave it as it
        /// is.
        /// </summary>
        private void UpdateLookupOrder(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                    break;
                default:
                    return;
            }


            Disabled = false;
        }

        #endregion
        #region ModifierCode

        /// <summary>
        /// Resolves the configured modifier code once. A missing parameters object or an unknown
        /// code disables the button and skips UpdateModifierCode.
        /// </summary>
        private void InitializeModifierCode()
        {
            ModifierCodeParameters? parameters = (ModifierCodeParameters?)Settings.Parameters;
            if (parameters is null)
            {
                Disabled = true;
                return;
            }

            _modifierCode = SettingsService.GetModifierCode(parameters.ModifierCodeId);
            if (_modifierCode is null)
            {
                Disabled = true;
                return;
            }

            UpdateModifierCode(UpdateType.All);
        }

        /// <summary>
        /// The top-left badge shows whether this button's code is the active one in the ordering UI
        /// state. The button is enabled only for a single selected item of an open order that is
        /// unsent, not voided, and whose settings item has modifier groups. With several or no
        /// selected items, or an item without modifier groups, Disabled keeps its previous value.
        /// </summary>
        private void UpdateModifierCode(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                case UpdateType.SelectionsChanged:
                // Also listens to UIUpdated because the active modifier code lives in the ordering
                // UI state.
                case UpdateType.UIUpdated:
                    break;
                default:
                    return;
            }

            if (Order is null ||
                Order.Closed)
            {
                Disabled = true;
                return;
            }

            // Check that the modifier code is valid.
            if (_modifierCode is null)
            {
                Disabled = true;
                return;
            }

            // Requests a render for the badge change, which does not pass through the Disabled
            // setter.
            _ = InvokeAsync(StateHasChanged);

            // The check badge marks the modifier code that is currently active in the ordering UI
            // state. It is recalculated on every order, selection or UI-state update.
            BadgeTopLeft.Visible = _modifierCode.Id == OrderingUIState.ModifierCodeId;
            BadgeTopLeft.Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M9 16.17L4.83 12l-1.42 1.41L9 19 21 7l-1.41-1.41z\"/>";
            BadgeTopLeft.Color = Color.Primary;

            // There must be only one selected item.
            List<Guid> selectedOrderItemIds = Order.SelectedItems.Select(i => i.Id).ToList();
            if (selectedOrderItemIds.Count == 1)
            {
                OrderItemView? orderItem = Order.Items.Where(i => i.Id == selectedOrderItemIds.FirstOrDefault()).FirstOrDefault();
                if (orderItem is null)
                {
                    Disabled = true;
                    return;
                }

                if (orderItem.Voided)
                {
                    Disabled = true;
                    return;
                }

                if (orderItem.IsSent)
                {
                    Disabled = true;
                    return;
                }

                // The item needs to have modifiers.
                Item? item = SettingsService.GetItem(orderItem.ItemId);
                if (item is null)
                {
                    Disabled = true;
                    return;
                }

                if (item.ModifierGroups.Any())
                {
                    Disabled = false;
                    return;
                }
            }
        }
        #endregion
        #region Modify

        private void InitializeModify()
        {
            UpdateModify(UpdateType.All);
        }

        /// <summary>
        /// Same single-item, open, unsent and non-voided test as ModifierCode, but every branch
        /// writes Disabled, so the button is disabled whenever one check fails.
        /// </summary>
        private void UpdateModify(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                case UpdateType.SelectionsChanged:
                    break;
                default:
                    return;
            }

            // Check that there is an order.
            if (Order is null ||
                Order.Closed)
            {
                Disabled = true;
                return;
            }

            // There must be only one selected item.
            if (Order.SelectedItems.Select(i => i.Id).Count() != 1)
            {
                Disabled = true;
                return;
            }

            // Unlike the other single-item rules, the selected view is used directly instead of
            // being looked up in Order.Items.
            OrderItemView? orderItem = Order.SelectedItems.FirstOrDefault();
            if (orderItem is null)
            {
                Disabled = true;
                return;
            }

            // The item needs to not be voided.
            if (orderItem.Voided)
            {
                Disabled = true;
                return;
            }

            if (orderItem.IsSent)
            {
                Disabled = true;
                return;
            }

            // The item needs to have modifiers.
            Item? item = SettingsService.GetItem(orderItem.ItemId);
            if (item is null)
            {
                Disabled = true;
                return;
            }

            // Enabled only when the settings item defines at least one modifier group.
            Disabled = !item.ModifierGroups.Any();
        }
        #endregion
        #region MoveParty

        private void InitializeMoveParty()
        {
            UpdateMoveParty(UpdateType.All);
        }

        /// <summary>
        /// Enabled whenever a party exists, open or closed.
        /// </summary>
        private void UpdateMoveParty(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.PartyChanged:
                case UpdateType.PartyUpdated:
                    break;
                default:
                    return;
            }

            // Check that there is a party.
            if (Party is null)
            {
                Disabled = true;
                return;
            }

            Disabled = false;
        }
        #endregion
        #region NameParty

        private void InitializeNameParty()
        {
            UpdateNameParty(UpdateType.All);
        }

        /// <summary>
        /// Same rule as MoveParty: any party, open or closed, enables the button.
        /// </summary>
        private void UpdateNameParty(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.PartyChanged:
                case UpdateType.PartyUpdated:
                    break;
                default:
                    return;
            }

            // Check that there is a party.
            if (Party is null)
            {
                Disabled = true;
                return;
            }

            Disabled = false;
        }
        #endregion
        #region OrderItem

        /// <summary>
        /// Prepares a button that orders one configured item. It stores the item id and marks items
        /// with required modifiers on the top-right badge. An inactive item is then disabled with
        /// the bottom-right badge; an active one subscribes to its stock changes in the ordering
        /// state.
        /// </summary>
        private void InitializeOrderItem()
        {
            OrderItemParameters? parameters = (OrderItemParameters?)Settings.Parameters;
            if (parameters is null)
            {
                Disabled = true;
                return;
            }

            Item? item = SettingsService.GetItem(parameters.ItemId);
            if (item is null)
            {
                Disabled = true;
                return;
            }

            // Stored for UpdateOrderItem, which matches order lines by this id on every later
            // update.
            _itemId = item.Id;

            // Check if it requires any modifiers to be set
            if (ModifierService.ItemHasRequiredModifiers(_itemId.Value))
            {
                BadgeTopRight.Visible = true;
                BadgeTopRight.Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 19H5V5h7V3H5c-1.11 0-2 .9-2 2v14c0 1.1.89 2 2 2h14c1.1 0 2-.9 2-2v-7h-2v7zM14 3v2h3.59l-9.83 9.83 1.41 1.41L19 6.41V10h2V3h-7z\"/>";
            }

            // Check that the item is active.
            if (!item.Active)
            {
                // An inactive item is disabled and gets no stock subscription and no order-line
                // dot, since UpdateOrderItem is not called on this path.
                BadgeBottomRight.Visible = true;
                BadgeBottomRight.Icon = "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M3,3v18h18V3H3z M17,15.59L15.59,17L12,13.41L8.41,17L7,15.59L10.59,12L7,8.41L8.41,7L12,10.59L15.59,7L17,8.41L13.41,12 L17,15.59z\"/>";
                Disabled = true;
            }
            else
            {
                // The state item may be absent, and then no stock badge is shown. When present,
                // its stock is applied at once, and later changes arrive through
                // StateItem_ItemChanged until DetachHandlers removes it on the next Initialize.
                _stateItem = OrderingState.GetItem(item.Id);
                if (_stateItem is not null)
                {
                    _stateItem.ItemChanged += StateItem_ItemChanged;
                    UpdateItemAvailability(_stateItem);
                }
                UpdateOrderItem(UpdateType.All);
            }
        }

        /// <summary>
        /// Unlike the other rules, this ignores updateType, so every event, including party and UI
        /// updates, recomputes the dot. It does not touch Disabled, which belongs to the active and
        /// stock checks.
        /// </summary>
        private void UpdateOrderItem(UpdateType updateType)
        {
            if (_itemId is null)
            {
                return;
            }

            // Perform the Sent check.
            BadgeTopLeft.Visible = false;

            // Check that there's an order.
            if (Order is null ||
                Order.Closed)
            {
                // With no open order, the dot stays hidden and the button keeps its current
                // enablement.
                return;
            }

            // The dot marks an open order that already holds an unsent, non-voided line for this
            // item.
            BadgeTopLeft.Visible = Order
                .Items.Where(i => i.ItemId == _itemId && !i.Voided && !i.IsSent)
                .Any();

            BadgeTopLeft.Dot = true;
            BadgeTopLeft.Color = Color.Success;
        }

        /// <summary>
        /// Clears the availability badge first, so an item that stops being tracked loses its
        /// badge; a button that its sold-out badge disabled is enabled again with it.
        /// </summary>
        private void UpdateItemAvailability(IItem? item)
        {
            // In this file, the bottom-left badge gets the Error color only in the sold-out branch
            // below, so its presence means this method disabled the button and may enable it
            // again.
            if (BadgeBottomLeft.Visible && BadgeBottomLeft.Color == Color.Error)
            {
                Disabled = false;
            }
            // Both icon and text are cleared because the two branches below use different fields:
            // the sold-out branch sets an icon and the stock branch sets text.
            BadgeBottomLeft.Visible = false;
            BadgeBottomLeft.Icon = string.Empty;
            BadgeBottomLeft.Text = string.Empty;

            if (item is not null)
            {
                // Stock is shown only when both quantities are set; otherwise even an item flagged
                // Unavailable gets no badge.
                if (item.QuantityAvailable is not null &&
                    item.QuantityRemaining is not null)
                {
                    // Example: 3 remaining shows a Warning badge reading "3" and leaves the button
                    // enabled. 0 remaining, or the Unavailable flag, shows the sold-out badge and
                    // disables it.
                    if (item.Unavailable || item.QuantityRemaining.Value < 1)
                    {
                        BadgeBottomLeft.Visible = true;
                        BadgeBottomLeft.Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.47 2 2 6.47 2 12s4.47 10 10 10 10-4.47 10-10S17.53 2 12 2zm5 13.59L15.59 17 12 13.41 8.41 17 7 15.59 10.59 12 7 8.41 8.41 7 12 10.59 15.59 7 17 8.41 13.41 12 17 15.59z\"/>";
                        BadgeBottomLeft.Color = Color.Error;
                        Disabled = true;
                    }
                    else
                    {
                        BadgeBottomLeft.Visible = true;
                        BadgeBottomLeft.Text = item.QuantityRemaining.Value.ToString();
                        BadgeBottomLeft.Color = Color.Warning;
                    }
                }
            }
        }

        #endregion
        #region OrderItemBySKU

        private void InitializeOrderItemBySKU()
        {
            UpdateOrderItemBySKU(UpdateType.All);
        }

        /// <summary>
        /// Enabled for any open order; no item is resolved here, unlike OrderItem.
        /// </summary>
        private void UpdateOrderItemBySKU(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                    break;
                default:
                    return;
            }

            // Check that there's an order.
            if (Order is null ||
                Order.Closed)
            {
                Disabled = true;
                return;
            }

            Disabled = false;
        }
        #endregion
        #region OrderModifier

        /// <summary>
        /// Mirrors InitializeOrderItem for a modifier item. A missing parameters object returns
        /// without disabling, which leaves the button enabled from Initialize.
        /// </summary>
        private void InitializeOrderModifier()
        {
            OrderModifierParameters? parameters = (OrderModifierParameters?)Settings.Parameters;
            if (parameters is null)
            {
                return;
            }

            // Check that the modifier item exists.
            Item? item = SettingsService.GetItem(parameters.ItemId);
            if (item is null)
            {
                Disabled = true;
                return;
            }

            _itemId = item.Id;

            // Check if it requires any modifiers to be set
            if (ModifierService.ItemHasRequiredModifiers(_itemId.Value))
            {
                BadgeTopRight.Visible = true;
                BadgeTopRight.Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 19H5V5h7V3H5c-1.11 0-2 .9-2 2v14c0 1.1.89 2 2 2h14c1.1 0 2-.9 2-2v-7h-2v7zM14 3v2h3.59l-9.83 9.83 1.41 1.41L19 6.41V10h2V3h-7z\"/>";
            }

            // Check if the modifier is visible (active)
            if (!item.Active)
            {
                BadgeBottomRight.Visible = true;
                BadgeBottomRight.Icon = "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M3,3v18h18V3H3z M17,15.59L15.59,17L12,13.41L8.41,17L7,15.59L10.59,12L7,8.41L8.41,7L12,10.59L15.59,7L17,8.41L13.41,12 L17,15.59z\"/>";
                Disabled = true;
            }
            else
            {
                _stateItem = OrderingState.GetItem(item.Id);
                if (_stateItem is not null)
                {
                    _stateItem.ItemChanged += StateItem_ItemChanged;
                    UpdateItemAvailability(_stateItem);
                }
                UpdateOrderModifier(UpdateType.All);
            }
        }

        /// <summary>
        /// Enabled for any open order. The top-left dot appears when exactly one item is selected
        /// and that item already carries a modifier with this button's item id. A selected item
        /// that is not among the order's items disables the button.
        /// </summary>
        private void UpdateOrderModifier(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                case UpdateType.SelectionsChanged:
                    break;
                default:
                    return;
            }

            // Check that there's an order.
            if (Order is null || Order.Closed)
            {
                Disabled = true;
                return;
            }

            BadgeTopLeft.Visible = false;
            _ = InvokeAsync(StateHasChanged);

            // There must be only one selected item.
            List<Guid> selectedOrderItemIds = Order.SelectedItems.Select(i => i.Id).ToList();
            if (selectedOrderItemIds.Count == 1)
            {
                // Check that the selected item has the selected modifier.
                OrderItemView? orderItem = Order.Items.Where(i => i.Id == selectedOrderItemIds.FirstOrDefault()).FirstOrDefault();
                if (orderItem is null)
                {
                    Disabled = true;
                    return;
                }

                // Matches by settings item id alone, so any quantity or modifier code of this
                // modifier lights the dot.
                bool changed = orderItem.Modifiers
                    .Where(i => i.ItemId == _itemId)
                    .Any();

                if (changed)
                {
                    BadgeTopLeft.Visible = true;
                    BadgeTopLeft.Dot = true;
                    BadgeTopLeft.Color = Color.Success;
                }
            }
            Disabled = false;
        }
        #endregion
        #region Payment

        private void InitializePayment()
        {
            UpdatePayment(UpdateType.All);
        }

        /// <summary>
        /// When no fixed label is configured, the label shows the open balance as currency.
        /// Example: a balance of 12.5 reads "$12.50" under an en-US culture, since the "C" format
        /// follows the current culture. A balance of 0 or less empties the label.
        /// </summary>
        private void UpdatePayment(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                    break;
                default:
                    return;
            }

            if (Order is null || Order.Closed)
            {
                Disabled = true;
                return;
            }

            if (string.IsNullOrEmpty(Settings.Text))
            {
                if (Order.Balance > 0)
                {
                    Text = Order.Balance.ToString("C");
                }
                else
                {
                    Text = string.Empty;
                }

                _ = InvokeAsync(StateHasChanged);
            }

            // The balance decides enablement even when a fixed label is configured; 0 or less
            // disables the button.
            if (Order.Balance <= 0)
            {
                Disabled = true;
                return;
            }

            Disabled = false;
        }
        #endregion
        #region PrintOrder

        private void InitializePrintOrder()
        {
            UpdatePrintOrder(UpdateType.All);
        }

        /// <summary>
        /// Needs only an order, so the button stays enabled for closed orders too.
        /// </summary>
        private void UpdatePrintOrder(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                    break;
                default:
                    return;
            }

            if (Order is null)
            {
                Disabled = true;
                return;
            }

            Disabled = false;
        }
        #endregion
        #region Quantity

        private void InitializeQuantity()
        {
            UpdateQuantity(UpdateType.All);
        }

        /// <summary>
        /// Listens to UIUpdated because the pending quantity lives in the ordering UI state.
        /// Example: a quantity of 3 shows "3" in the top-right badge, while 1 or less hides it.
        /// </summary>
        private void UpdateQuantity(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                case UpdateType.UIUpdated:
                    break;
                default:
                    return;
            }

            // Check that there's an order.
            if (Order is null ||
                Order.Closed)
            {
                Disabled = true;
                return;
            }

            Disabled = false;

            if (OrderingUIState.Quantity > 1)
            {
                BadgeTopRight.Visible = true;
                BadgeTopRight.Color = Color.Success;
                BadgeTopRight.Text = OrderingUIState.Quantity.ToString();
            }
            else
            {
                BadgeTopRight.Visible = false;
            }

            _ = InvokeAsync(StateHasChanged);
        }
        #endregion
        #region QuickCash

        private void InitializeQuickCash()
        {
            UpdateQuickCash(UpdateType.All);
        }

        /// <summary>
        /// Enabled for an open order with a positive balance. This is the same balance rule as
        /// Payment, but the label is left alone.
        /// </summary>
        private void UpdateQuickCash(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                    break;
                default:
                    return;
            }

            // Check that there's an order.
            if (Order is null ||
                Order.Closed)
            {
                Disabled = true;
                return;
            }

            // Check that there's a balance remaining to use cash against.
            if (Order.Balance <= 0)
            {
                Disabled = true;
                return;
            }

            Disabled = false;
        }
        #endregion
        #region RecombineItem

        private void InitializeRecombineItem()
        {
            UpdateRecombineItem(UpdateType.All);
        }

        /// <summary>
        /// Enabled when the single selected item is a split and every piece of its split group is
        /// still in the order.
        /// </summary>
        private void UpdateRecombineItem(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                case UpdateType.SelectionsChanged:
                    break;
                default:
                    return;
            }

            // Check that there's an order.
            if (Order is null ||
                Order.Closed)
            {
                Disabled = true;
                return;
            }

            // There must be only one selected item.
            List<Guid> selectedOrderItemIds = Order.SelectedItems.Select(i => i.Id).ToList();
            if (selectedOrderItemIds.Count != 1)
            {
                Disabled = true;
                return;
            }

            OrderItemView? orderItem = Order.Items.Where(i => i.Id == selectedOrderItemIds.FirstOrDefault()).FirstOrDefault();
            if (orderItem is null)
            {
                Disabled = true;
                return;
            }

            // Check that the selected item is a split.
            if (!orderItem.IsSplit)
            {
                Disabled = true;
                return;
            }

            // Get the split items that are part of this group and if all
            // of the split items are present, then enable the Recombine button.
            List<OrderItemView> orderItems = Order.Items
                .Where(i => i.SplitItemId == orderItem.SplitItemId)
                .ToList();

            // Example: an item split into three has SplitCount 3, and if only two lines share its
            // SplitItemId the button is disabled. The count includes voided pieces, since the
            // filter checks only SplitItemId.
            if (orderItems.Count != orderItem.SplitCount)
            {
                Disabled = true;
                return;
            }

            Disabled = false;
        }
        #endregion
        #region ReleaseItems

        private void InitializeReleaseItems()
        {
            UpdateReleaseItems(UpdateType.All);
        }

        /// <summary>
        /// Counts held lines that are neither sent nor voided and shows the count in the top-right
        /// badge. Example: two such lines show "2" and enable the button, while none hides the
        /// badge and disables it. It reacts to SelectionsChanged, though selection does not enter
        /// the count.
        /// </summary>
        private void UpdateReleaseItems(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                case UpdateType.SelectionsChanged:
                    break;
                default:
                    return;
            }

            // Check that there's an order.
            if (Order is null ||
                Order.Closed)
            {
                Disabled = true;
                return;
            }

            // Get the count of items that are held and not sent or voided.
            int count = Order.Items
                .Where(i => !i.IsSent && !i.Voided && i.Held)
                .Count();

            if (count == 0)
            {
                BadgeTopRight.Visible = false;
                Disabled = true;
            }
            else
            {
                BadgeTopRight.Visible = true;
                BadgeTopRight.Text = count.ToString();
                BadgeTopRight.Color = Color.Success;
                Disabled = false;
            }

            _ = InvokeAsync(StateHasChanged);
        }
        #endregion
        #region ReopenOrder

        private void InitializeReopenOrder()
        {
            UpdateReopenOrder(UpdateType.All);
        }

        /// <summary>
        /// The reverse of most rules: enabled only when the current order exists and is closed.
        /// </summary>
        private void UpdateReopenOrder(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                    break;
                default:
                    return;
            }

            // Check that there's an order.
            if (Order is null ||
                !Order.Closed)
            {
                Disabled = true;
                return;
            }

            Disabled = false;
        }
        #endregion
        #region RepeatItem

        private void InitializeRepeatItem()
        {
            UpdateRepeatItem(UpdateType.All);
        }

        /// <summary>
        /// Enabled when the open order has one or more selected items, with no check on their sent
        /// or voided state.
        /// </summary>
        private void UpdateRepeatItem(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                case UpdateType.SelectionsChanged:
                    break;
                default:
                    return;
            }

            // Check that there's an order.
            if (Order is null ||
                Order.Closed)
            {
                Disabled = true;
                return;
            }
            // There must be at least one selected item.
            if (!Order.SelectedItems.Any())
            {
                Disabled = true;
                return;
            }

            Disabled = false;
        }
        #endregion
        #region Seat

        private void InitializeSeat()
        {
            UpdateSeat(UpdateType.All);
        }

        /// <summary>
        /// Listens to UIUpdated because the current seat lives in the ordering UI state. Example:
        /// seat 2 shows "2" in the top-right badge, while seat 0 hides it.
        /// </summary>
        private void UpdateSeat(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                case UpdateType.UIUpdated:
                    break;
                default:
                    return;
            }

            // Check that there's an order.
            if (Order is null ||
                Order.Closed)
            {
                Disabled = true;
                return;
            }

            if (OrderingUIState.Seat > 0)
            {
                BadgeTopRight.Visible = true;
                BadgeTopRight.Color = Color.Success;
                BadgeTopRight.Text = OrderingUIState.Seat.ToString();
            }
            else
            {
                BadgeTopRight.Visible = false;
            }

            _ = InvokeAsync(StateHasChanged);

            Disabled = false;
        }
        #endregion
        #region SendOrder

        private void InitializeSendOrder()
        {
            UpdateSendOrder(UpdateType.All);
        }

        /// <summary>
        /// Enabled when the open order holds any line that is neither sent nor voided; selection
        /// does not matter.
        /// </summary>
        private void UpdateSendOrder(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                    break;
                default:
                    return;
            }

            // Check that there's an order.
            if (Order is null ||
                Order.Closed)
            {
                Disabled = true;
                return;
            }

            bool canSend = Order.Items
                .Where(i => !i.IsSent && !i.Voided)
                .Any();

            if (!canSend)
            {
                Disabled = true;
                return;
            }

            Disabled = false;
        }
        #endregion
        #region SendParty

        private void InitializeSendParty()
        {
            UpdateSendParty(UpdateType.All);
        }

        /// <summary>
        /// Defers to Party.CanSend once the party is known to be open; a missing or closed party
        /// disables the button.
        /// </summary>
        private void UpdateSendParty(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.PartyChanged:
                case UpdateType.PartyUpdated:
                    break;
                default:
                    return;
            }

            // Check that there's an open party.
            if (Party is null || Party.Closed)
            {
                Disabled = true;
                return;
            }

            Disabled = !Party.CanSend;
        }
        #endregion
        #region SetItemMessage

        private void InitializeSetItemMessage()
        {
            UpdateSetItemMessage(UpdateType.All);
        }

        /// <summary>
        /// Enabled for a single selected item of an open order that is unsent and not voided,
        /// whether or not it already has a message. The top-left badge marks an existing message.
        /// With zero or several selected items, Disabled keeps its previous value.
        /// </summary>
        private void UpdateSetItemMessage(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                case UpdateType.SelectionsChanged:
                    break;
                default:
                    return;
            }

            // Check that there's an order.
            if (Order is null ||
                Order.Closed)
            {
                Disabled = true;
                return;
            }

            // The message badge is hidden before each check, so switching to an item without a
            // message clears it.
            BadgeTopLeft.Visible = false;
            _ = InvokeAsync(StateHasChanged);

            // There must be only one selected item.
            List<Guid> selectedOrderItemIds = Order.SelectedItems.Select(i => i.Id).ToList();
            if (selectedOrderItemIds.Count == 1)
            {
                OrderItemView? orderItem = Order.Items.Where(i => i.Id == selectedOrderItemIds.FirstOrDefault()).FirstOrDefault();
                if (orderItem is null)
                {
                    Disabled = true;
                    return;
                }

                // The item needs to not be voided.
                if (orderItem.Voided)
                {
                    Disabled = true;
                    return;
                }

                if (orderItem.IsSent)
                {
                    Disabled = true;
                    return;
                }

                // The badge shows that the item already has a message.
                if (!string.IsNullOrEmpty(orderItem.Message))
                {
                    BadgeTopLeft.Visible = true;
                    // Only the icon is set here, so the badge keeps whatever color it last had.
                    BadgeTopLeft.Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 2H4c-1.1 0-1.99.9-1.99 2L2 22l4-4h14c1.1 0 2-.9 2-2V4c0-1.1-.9-2-2-2zm-2 12H6v-2h12v2zm0-3H6V9h12v2zm0-3H6V6h12v2z\"/>";
                }

                Disabled = false;
            }
        }
        #endregion
        #region SplitBySeat

        private void InitializeSplitBySeat()
        {
            UpdateSplitBySeat(UpdateType.All);
        }

        /// <summary>
        /// Needs two or more distinct seats among non-voided lines; sent state and selection do not
        /// matter.
        /// </summary>
        private void UpdateSplitBySeat(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                    break;
                default:
                    return;
            }

            // Check that there's an order.
            if (Order is null ||
                Order.Closed)
            {
                Disabled = true;
                return;
            }

            // There must be at least two seats in order to split
            // by seating position.
            int count = Order.Items
                .Where(i => !i.Voided && i.Seat > 0)
                .Select(i => i.Seat)
                .Distinct()
                .Count();

            // Example: lines on seats 1, 1 and 2 give two distinct seats and enable the button.
            // Lines on seat 1 and seat 0 give one and disable it, because seat 0 and voided lines
            // are left out.
            if (count < 2)
            {
                Disabled = true;
                return;
            }

            Disabled = false;
        }
        #endregion
        #region SplitItem

        private void InitializeSplitItem()
        {
            UpdateSplitItem(UpdateType.All);
        }

        /// <summary>
        /// The reverse of the message rules: the single selected item must already be sent and not
        /// voided. With zero or several selected items, Disabled keeps its previous value.
        /// </summary>
        private void UpdateSplitItem(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                case UpdateType.SelectionsChanged:
                    break;
                default:
                    return;
            }

            // Check that there's an order.
            if (Order is null ||
                Order.Closed)
            {
                Disabled = true;
                return;
            }

            // There must be only one selected item.
            List<Guid> selectedOrderItemIds = Order.SelectedItems.Select(i => i.Id).ToList();
            if (selectedOrderItemIds.Count == 1)
            {
                OrderItemView? orderItem = Order.Items.Where(i => i.Id == selectedOrderItemIds.FirstOrDefault()).FirstOrDefault();
                if (orderItem is null)
                {
                    Disabled = true;
                    return;
                }
                // The item needs to not be voided.
                if (orderItem.Voided)
                {
                    Disabled = true;
                    return;
                }

                // The item must be sent.
                if (!orderItem.IsSent)
                {
                    Disabled = true;
                    return;
                }

                Disabled = false;
            }
        }
        #endregion
        #region SplitOrder

        private void InitializeSplitOrder()
        {
            UpdateSplitOrder(UpdateType.All);
        }

        /// <summary>
        /// Enabled for any open order, with no check on its items or seats.
        /// </summary>
        private void UpdateSplitOrder(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                    break;
                default:
                    return;
            }

            // Check that there's an order.
            if (Order is null ||
                Order.Closed)
            {
                Disabled = true;
                return;
            }

            Disabled = false;
        }
        #endregion
        #region StartBank

        private void InitializeStartBank()
        {
            UpdateStartBank(UpdateType.All);
        }

        /// <summary>
        /// Evaluated only at initialization: the current employee must exist and hold StartBank
        /// access. A later change of employee shows only after the next parameter set.
        /// </summary>
        private void UpdateStartBank(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                    break;
                default:
                    return;
            }

            // Check that there's an employee.
            IEmployee? employee = ValidationHelper.GetEmployee();
            if (employee is null)
            {
                Disabled = true;
                return;
            }

            if (!AccessHelper.CurrentEmployeeHasAccess(AccessType.StartBank))
            {
                Disabled = true;
                return;
            }
            Disabled = false;
        }
        #endregion
        #region Surcharge

        private void InitializeSurcharge()
        {
            UpdateSurcharge(UpdateType.All);
        }

        /// <summary>
        /// Enabled for any open order; existing surcharges are not consulted.
        /// </summary>
        private void UpdateSurcharge(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                    break;
                default:
                    return;
            }

            // Check that there's an order.
            if (Order is null ||
                Order.Closed)
            {
                Disabled = true;
                return;
            }
            Disabled = false;
        }
        #endregion
        #region ToggleOrderTaxExempt

        private void InitializeToggleOrderTaxExempt()
        {
            UpdateToggleOrderTaxExempt(UpdateType.All);
        }

        /// <summary>
        /// Enabled for any open order. The top-left badge mirrors Order.TaxExempt and is recomputed
        /// on every order change or update.
        /// </summary>
        private void UpdateToggleOrderTaxExempt(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.All:
                case UpdateType.OrderChanged:
                case UpdateType.OrderUpdated:
                    break;
                default:
                    return;
            }

            // Check that there's an order.
            if (Order is null ||
                Order.Closed)
            {
                Disabled = true;
                return;
            }

            // The check badge shows only while the order is tax exempt.
            BadgeTopLeft.Visible = false;
            if (Order.TaxExempt)
            {
                BadgeTopLeft.Visible = true;
                BadgeTopLeft.Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M9 16.17L4.83 12l-1.42 1.41L9 19 21 7l-1.41-1.41z\"/>";
                BadgeTopLeft.Color = Color.Success;
            }
            _ = InvokeAsync(StateHasChanged);
            Disabled = false;
        }
        #endregion
        #endregion
    }
}
