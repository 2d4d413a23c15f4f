/*
 * Partial code-behind for a Blazor party navigator panel that shows the current party and order
 * and runs order actions. Initialize is called on every parameter update and keeps exactly one
 * subscription to the shared OrderingUIState UIUpdated event, which Dispose removes. Overridden
 * order and party hooks from the base class re-render the component, scroll the order list through
 * JavaScript and, in seat grouping, pick the lowest seat. The chosen grouping mode, ItemGroupType,
 * decides which seat updates cause a refresh and whether new items scroll into view. The action
 * methods pass a function name and parameter object to ButtonFunctionProcessor.
 */
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Ordering.State;
using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Shell.Models;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.UI;
using Dorroza.Shell.TemporarySettings.PanelControls;
using Dorroza.Shell.Views.Bases;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dorroza.Shell.Views.Components.PartyNavigator
{
    public partial class PartyNavigatorComponent
    {
        [Inject] 
        public IJSRuntime? JsRuntime { get; set; }

        [Inject] 
        public IDialogService? DialogService { get; set; }

        [Inject]
        public Dorroza.Shell.Services.InputDialog.IInputDialogService InputDialogService { get; set; }

        [Parameter]
        public Dorroza.Shell.TemporarySettings.PanelControls.PartyNavigator? Settings { get; set; }
        /// <summary>
        /// Runs on every parameter update, so Initialize can run many times over the component's
        /// life.
        /// </summary>
        protected override void OnParametersSet()
        {
            base.OnParametersSet();

            Initialize();
        }

        /// <summary>
        /// Opens QueueDialogComponent centred and extra-large, with no header and empty parameters,
        /// then waits until the dialog closes.
        /// </summary>
        public async Task OpenQueueDialog()
        {
            var option = new DialogOptions()
            {
                NoHeader = true,
                MaxWidth = MaxWidth.ExtraLarge,
                Position = DialogPosition.Center
            };

            var parameters = new DialogParameters();

            var dialog = DialogService.Show<QueueDialogComponent>("", parameters, option);
            var result = await dialog.Result;
        }

        public List<QueuePartyView> QueueParties { get; set; } = new List<QueuePartyView>();
        public string Search { get; set; } = "";

        /// <summary>
        /// Recomputed from the Settings parameter on each read through a static helper on
        /// BaseComponent.
        /// </summary>
        public string ContainerStyle { get => BaseComponent.GetContainerStyle(this.Settings); }
        /// <summary>
        /// Yields the name of the first employee returned by SettingsService, or the fallback text
        /// when that sequence is empty.
        /// </summary>
        public string EmployeeName
        {
            get
            {
                foreach (var e in SettingsService.GetEmployees())
                {
                    return e.Name;
                }

                return "Unknown Employee";
            }
        }
        public Action? EntryAdded { get; set; }

        /// <summary>
        /// Backed by the shared OrderingUIState, so the flag is seen by any other component that
        /// uses that state. The setter schedules a re-render through InvokeAsync so callers need
        /// not be on the renderer's context.
        /// </summary>
        public bool ShowServiceDetails
        {
            get => OrderingUIState.ShowServiceDetails;
            set
            {
                OrderingUIState.ShowServiceDetails = value;
                
                InvokeAsync(StateHasChanged);
            }
        }

        public int FooterHeight { get; } = 130;
        public int ToolbarBottomHeight { get; } = 20;
        public int OrderFooterHeight { get; } = 120;

        public PartyNavigatorItemGroupType ItemGroupType { get; set; } = PartyNavigatorItemGroupType.None;
        /// <summary>
        /// Maps the grouping mode to a localized label from resources; any enum value not listed
        /// gives an empty string.
        /// </summary>
        public string ItemGroupTypeName
        {
            get
            {
                switch (ItemGroupType)
                {
                    case PartyNavigatorItemGroupType.None:
                        return Dorroza.Shell.Resources.PartyNavigator.NoGrouping;
                    case PartyNavigatorItemGroupType.Course:
                        return Dorroza.Shell.Resources.PartyNavigator.GroupByCourse;
                    case PartyNavigatorItemGroupType.Seat:
                        return Dorroza.Shell.Resources.PartyNavigator.GroupBySeat;
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Removing the handler before adding it keeps a single subscription when this runs
        /// repeatedly from OnParametersSet. Without the removal, each parameter update would add
        /// another handler and cause extra re-renders per event.
        /// </summary>
        public void Initialize()
        {
            OrderingUIState.UIUpdated -= OnUIUpdated;
            OrderingUIState.UIUpdated += OnUIUpdated;
        }

        /// <summary>
        /// Only seat updates are handled, and only while grouping by seat; all other update types
        /// are ignored.
        /// </summary>
        private void OnUIUpdated(object? s, UIUpdatedEventArgs e)
        {
            {
                switch (e.Type)
                {
                    case UIUpdateType.Seat:
                        if (ItemGroupType == PartyNavigatorItemGroupType.Seat)
                        {
                            InvokeAsync(StateHasChanged);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Unsubscribes so the shared state stops calling into a disposed component.
        /// </summary>
        public override void Dispose()
        {
            OrderingUIState.UIUpdated -= OnUIUpdated;
            base.Dispose();
        }

        /// <summary>
        /// With seat grouping and a party holding more than one order, selects the lowest seat
        /// among items that have one. For example, items with seats 3, none and 1 set Seat to 1. An
        /// order with no seated items leaves Seat unchanged.
        /// </summary>
        protected override async Task OnOrderChangedAsync()
        {
            if (Order != null &&
                Party != null)
            {
                if (ItemGroupType == PartyNavigatorItemGroupType.Seat)
                {
                    if (Party?.Orders.Count > 1)
                    {
                        if (Order != null &&
                            Order.Items.Where(i => i.Seat.HasValue).Any())
                        {
                            OrderingUIState.Seat = Order.Items.Where(i => i.Seat.HasValue).Select(i => i.Seat.Value).Min();
                        }
                    }
                }
            }

            await InvokeAsync(StateHasChanged);

            await base.OnOrderChangedAsync();
        }

        /// <summary>
        /// A completed order scrolls the "party-nav-order" element to the top. Adds and seat or
        /// item updates scroll it to the bottom unless grouping by seat. Every type then re-renders
        /// before the base handling runs.
        /// </summary>
        protected override async Task OnOrderUpdatedAsync(OrderChangedType type)
        {
            switch (type)
            {
                case OrderChangedType.Completed:
                    await JsRuntime.InvokeVoidAsync("scrollTop", new object[] { "party-nav-order" });
                    break;
                case OrderChangedType.Add:
                case OrderChangedType.Update:
                case OrderChangedType.SeatUpdated:
                case OrderChangedType.SeatNumChanged:
                    if (!(ItemGroupType == PartyNavigatorItemGroupType.Seat))
                    {
                        await JsRuntime.InvokeVoidAsync("scrollBottom", new object[] { "party-nav-order" });
                    }

                    break;
            }

            await InvokeAsync(StateHasChanged);

            await base.OnOrderUpdatedAsync(type);
        }

        protected override async Task OnPartyChangedAsync()
        {
            await InvokeAsync(StateHasChanged);

            await base.OnPartyChangedAsync();
        }

        protected override async Task OnPartyUpdatedAsync(PartyChangedType type)
        {
            await InvokeAsync(StateHasChanged);

            await base.OnPartyUpdatedAsync(type);
        }

        /// <summary>
        /// Always asks the close function to show change due, whether or not an order is selected.
        /// </summary>
        public async Task CloseOrderAsync()
        {
            await ButtonFunctionProcessor!.ProcessAsync("CloseOrder", new CloseOrderParameters { ShowChangeDue = true });
        }

        /// <summary>
        /// Payment, delete and print do nothing when no order is selected. Close, new party and new
        /// table run regardless.
        /// </summary>
        public async Task PayOrderAsync()
        {
            if (Order != null)
            {
                await ButtonFunctionProcessor!.ProcessAsync("Payment", new PaymentParameters());
            }
        }

        public async Task DeleteAsync()
        {
            if (Order != null)
            {
                await ButtonFunctionProcessor!.ProcessAsync("Delete", null);
            }
        }

        public async Task PrintAsync()
        {
            if (Order != null)
            {
                await ButtonFunctionProcessor!.ProcessAsync("PrintOrder", null);
            }
        }

        public async Task NewPartyAsync()
        {
            await ButtonFunctionProcessor!.ProcessAsync("NewOrder", null);
        }

        /// <summary>
        /// Only shows a fixed prompt message through MessageDialogService.
        /// </summary>
        public async Task TableMapAsync()
        {
            await MessageDialogService!.PromptAsync("This will take the user to a table map.");
        }

        public async Task NewTableAsync()
        {
            await ButtonFunctionProcessor!.ProcessAsync("OpenTable", new OpenTableParameters());
        }

        /// <summary>
        /// Sets the grouping mode that the seat refresh, the seat selection and the scroll
        /// behaviour all read.
        /// </summary>
        public void SetItemGroupType(PartyNavigatorItemGroupType itemGroupType)
        {
            StateHasChanged();

            ItemGroupType = itemGroupType;
        }
    }
}
