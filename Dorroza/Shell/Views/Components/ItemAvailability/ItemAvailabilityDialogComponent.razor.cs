/*
 * Builds a dialog that lists every configured item with its live availability and lets the user
 * narrow the list by category and by name. LoadItemsAsync joins the settings item list, sorted by
 * name, with the matching entries in the ordering state. It produces one ItemAvailabilityView per
 * item and subscribes to each state entry's change event. StateItemChanged then updates the
 * matching row in place whenever a state entry changes, so the table follows live quantities
 * without a reload. The State field decides whether the wait, error or table view renders, and
 * FilteredItems combines the selected category with the search text each time the table is drawn.
 */
using Dorroza.Ordering.State;
using Dorroza.Shell.Extensions;
using Dorroza.Shell.Models;
using ComponentState = Dorroza.Shell.Models.ComponentState;
using Item = Dorroza.Shell.TemporarySettings.Item;
using Dorroza.Shell.TemporarySettings;
using Dorroza.Shell.Views.Bases;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Dorroza.Shell.Views.Components.ItemAvailability;

public class ItemAvailabilityDialogComponent : BaseComponent, IDisposable {
    [Inject]
    public IOrderingState OrderingState { get; set; } = null!;

    /// <summary>
    /// State entries this component is subscribed to, kept so that LoadItemsAsync and Dispose can
    /// remove exactly these handlers and no others.
    /// </summary>
    private List<IItem> stateItems = new();

    /// <summary>
    /// One row per settings item, in name order; StateItemChanged changes these rows in place
    /// rather than replacing them.
    /// </summary>
    public List<ItemAvailabilityView> Items { get; set; } = new();
    public string Search { get; set; } = "";
    public ItemAvailabilityFilterType FilterType { get; set; }
    /// <summary>
    /// MudList binds its selection as object, so this wraps FilterType. A value that is not an
    /// ItemAvailabilityFilterType throws InvalidCastException on the cast.
    /// </summary>
    public object SelectedFilterType {
        get {
            return FilterType;
        }
        set {
            FilterType = (ItemAvailabilityFilterType)value;
        }
    }
    /// <summary>
    /// Filters by the selected category first, then keeps only names containing Search, ignoring
    /// case. For example, with Limited selected and Search "cof", a limited item named "Coffee"
    /// stays and an unlimited "Coffee" is dropped. Any filter value other than the three named
    /// ones, such as All, applies only the search.
    /// </summary>
    public List<ItemAvailabilityView> FilteredItems {
        get {
            if (FilterType == ItemAvailabilityFilterType.Limited) {
                if(String.IsNullOrEmpty(Search)) {
                    return Items.Where(i => i.Limited).ToList();
                }
                return Items.Where(i => i.Limited && i.Name.Contains(Search, StringComparison.OrdinalIgnoreCase)).ToList();
            }
            if (FilterType == ItemAvailabilityFilterType.FrequentlyUsed) {
                if(String.IsNullOrEmpty(Search)) {
                    return Items.Where(i => i.FrequentlyUsed).ToList();
                }
                return Items.Where(i => i.FrequentlyUsed && i.Name.Contains(Search, StringComparison.OrdinalIgnoreCase)).ToList();
            }
            if (FilterType == ItemAvailabilityFilterType.Unavailable) {
                if(String.IsNullOrEmpty(Search)) {
                    return Items.Where(i => i.Unavailable).ToList();
                }
                return Items.Where(i => i.Unavailable && i.Name.Contains(Search, StringComparison.OrdinalIgnoreCase)).ToList();
            }
            if(String.IsNullOrEmpty(Search)) {
                // With no search and no category filter, the backing list itself is returned
                // rather than a copy.
                return Items;
            }
            return Items.Where(i => i.Name.Contains(Search, StringComparison.OrdinalIgnoreCase)).ToList();
        }
    }
    /// <summary>
    /// These three category lists ignore Search, so the counts shown beside the filters stay fixed
    /// while the user types.
    /// </summary>
    public List<ItemAvailabilityView> LimitedItems {
        get {
            return Items.Where(i => i.Limited).ToList();
        }
    }
    public List<ItemAvailabilityView> UnavailableItems {
        get {
            return Items.Where(i => i.Unavailable).ToList();
        }
    }
    public List<ItemAvailabilityView> FrequentlyUsedItems {
        get {
            return Items.Where(i => i.FrequentlyUsed).ToList();
        }
    }

    /// <summary>
    /// Starting in Processing makes any render that happens before the first load finishes show the
    /// wait view instead of an empty table.
    /// </summary>
    protected override void OnInitialized() {
        State = ComponentState.Processing;

        base.OnInitialized();
    }

    /// <summary>
    /// Runs on every parameter set, not only the first, so each time the parent passes parameters
    /// the list is rebuilt from settings and state.
    /// </summary>
    protected override async Task OnParametersSetAsync() {
        await LoadItemsAsync();

        await base.OnParametersSetAsync();
    }

    /// <summary>
    /// Public so the error view's try-again action can rerun it. Any exception is caught and logged
    /// and leaves State at Error so the error view renders; on success State becomes Rendered.
    /// </summary>
    public async Task LoadItemsAsync() {
        State = ComponentState.Processing;
        // Re-renders straight away so the wait view shows while the load runs.
        await InvokeAsync(StateHasChanged);

        try {
            await Task.Delay(0);

            // Handlers from an earlier load are removed before the lists are cleared; otherwise
            // each reload would add another subscription to the same state entries and the handler
            // would run once per load.
            foreach (IItem subscribed in stateItems) {
                subscribed.ItemChanged -= StateItemChanged;
            }
            stateItems.Clear();
            Items.Clear();

            // Settings supply the item catalogue, names and prices; the ordering state supplies
            // only live quantities, looked up by item id.
            IReadOnlyList<Item> items = SettingsService.GetItems();

            foreach (Item item in items.OrderBy(i => i.Name)) {
                IItem? stateItem = OrderingState.GetItem(item.Id);

                ItemAvailabilityView itemAvailability = new() {
                    ItemId = item.Id,
                    Name = item.Name,
                    Price = item.Price,
                    FrequentlyUsed = item.FrequentlyLimitedAvailablity
                };

                // Items with no state entry keep the view's default values and get no
                // subscription, so their rows never change until the next load.
                if (stateItem is not null) {
                    stateItem.ItemChanged += StateItemChanged;
                    stateItems.Add(stateItem);
                    // A null QuantityAvailable means the item is not limited, and the nullable
                    // quantities are then stored as 0. For example, available 10, sold 3 and
                    // remaining 7 give Limited true with those three numbers; available null gives
                    // Limited false, Available 0 and Remaining 0.
                    itemAvailability.Limited = stateItem.QuantityAvailable is not null;
                    itemAvailability.Available = stateItem.QuantityAvailable ?? 0;
                    itemAvailability.Sold = stateItem.QuantitySold;
                    itemAvailability.Remaining = stateItem.QuantityRemaining ?? 0;
                    itemAvailability.Unavailable = stateItem.Unavailable;
                }

                Items.Add(itemAvailability);
            }

            State = ComponentState.Rendered;
        }
        catch (Exception e) {
            State = ComponentState.Error;
            Logger.Error(e, "Error loading item availability.");
        }

        // This final re-render shows either the table or the error view, depending on how the load
        // ended.
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Raised by a state entry when it changes, possibly outside a render, so the re-render is
    /// queued through InvokeAsync and not awaited. Only the first row with a matching ItemId is
    /// updated before the loop stops. The field mapping here must stay in step with the one in
    /// LoadItemsAsync.
    /// </summary>
    private void StateItemChanged(object? sender, ItemChangedEventArgs args) {
        foreach (ItemAvailabilityView itemAvailability in Items) {
            if (itemAvailability.ItemId == args.Item.ItemId) {

                itemAvailability.Limited = args.Item.QuantityAvailable is not null;
                itemAvailability.Available = args.Item.QuantityAvailable ?? 0;
                itemAvailability.Sold = args.Item.QuantitySold;
                itemAvailability.Remaining = args.Item.QuantityRemaining ?? 0;
                itemAvailability.Unavailable = args.Item.Unavailable;

                InvokeAsync(StateHasChanged);
                break;
            }
        }
    }

    /// <summary>
    /// Called by the clear-search button; the event callback re-renders the component afterwards,
    /// so every item in the selected category shows again.
    /// </summary>
    public void ClearSearch() {
        Search = "";
    }

    /// <summary>
    /// A closed dialog is disposed; its handlers go with it, so the shared state items no longer
    /// keep it alive or update its rows.
    /// </summary>
    public void Dispose() {
        foreach (IItem subscribed in stateItems) {
            subscribed.ItemChanged -= StateItemChanged;
        }
    }

    /// <summary>
    /// Wraps everything in the system dialog frame: the header holds the search box and the content
    /// switches on State.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder) {
        __builder.OpenComponent<SystemDialogComponent>(0);
        __builder.AddAttribute(1, "Title", Resources.ItemAvailability.ItemAvailabilityTitle);
        __builder.AddAttribute(2, "ReturnValue", (object)true);
        __builder.AddAttribute(3, "Header", (RenderFragment)((RenderTreeBuilder __builder2) => {
            __builder2.OpenComponent<SearchComponent>(4);
            __builder2.AddAttribute(5, "Search", (object?)Search);
            // Each edit assigns Search and re-renders, which recomputes FilteredItems in the
            // content below.
            __builder2.AddAttribute<string?>(6, "SearchChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string?>((object)this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback((object)this, (Action<string?>)(__value => Search = __value), Search)));
            __builder2.CloseComponent();
        }));
        __builder.AddAttribute(7, "Content", (RenderFragment)((RenderTreeBuilder __builder2) => {
            // Processing shows the wait view and Error the error view; any other state draws the
            // two-column table.
            if (State == ComponentState.Processing) {
                __builder2.OpenComponent<WaitComponent>(8);
                __builder2.AddAttribute(9, "Height", (object)UIState.SystemDialogContentHeight);
                __builder2.CloseComponent();
            }
            else if (State == ComponentState.Error) {
                __builder2.OpenComponent<ErrorComponent>(10);
                __builder2.AddAttribute(11, "Message", Resources.ItemAvailability.ErrorLoading);
                __builder2.AddAttribute(12, "Height", (object)UIState.SystemDialogContentHeight);
                // Try again reruns the whole load, which also renews the change subscriptions.
                __builder2.AddAttribute(13, "OnTryAgain", (Action)(async () => await LoadItemsAsync()));
                __builder2.CloseComponent();
            }
            else {
                // The left cell holds the filter list with counts and the right cell the
                // scrollable item table.
                __builder2.OpenElement(14, "table");
                __builder2.AddAttribute(15, "width", "100%");
                __builder2.AddAttribute(16, "b-6ijs9wmrd9");
                __builder2.OpenElement(17, "tr");
                __builder2.AddAttribute(18, "b-6ijs9wmrd9");
                __builder2.OpenElement(19, "td");
                __builder2.AddAttribute(20, "style", "width: 300px;");
                __builder2.AddAttribute(21, "valign", "top");
                __builder2.AddAttribute(22, "b-6ijs9wmrd9");
                __builder2.OpenComponent<MudPaper>(23);
                __builder2.AddAttribute(24, "Class", "ml-2 my-2");
                __builder2.AddAttribute(25, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder3) => {
                    // Selecting an entry writes through SelectedFilterType into FilterType, which
                    // changes what FilteredItems returns on the next render.
                    __builder3.OpenComponent<MudList<object>>(26);
                    __builder3.AddAttribute(27, "ReadOnly", (object)false);
                    __builder3.AddAttribute(28, "SelectedValue", (object?)SelectedFilterType);
                    __builder3.AddAttribute<object?>(29, "SelectedValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<object?>((object)this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback((object)this, (Action<object?>)(__value => SelectedFilterType = __value), SelectedFilterType)));
                    __builder3.AddAttribute(30, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder4) => {
                        __builder4.OpenComponent<MudListItem<object>>(31);
                        __builder4.AddAttribute(32, "Class", "px-6 py-2");
                        __builder4.AddAttribute(33, "Value", (object)ItemAvailabilityFilterType.All);
                        __builder4.AddAttribute(34, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder5) => {
                            __builder5.AddContent(35, Resources.ItemAvailability.AllItems);
                            __builder5.AddMarkupContent(36, "\n                                    ");
                            __builder5.OpenComponent<MudChip<string>>(37);
                            __builder5.AddAttribute(38, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder6) => {
                                // The All count is the total number of rows and, like the other
                                // counts, ignores the search text.
                                __builder6.AddContent(39, Items.Count.ToString());
                            }));
                            __builder5.CloseComponent();
                        }));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(40, "\n                                ");
                        __builder4.OpenComponent<MudDivider>(41);
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(42, "\n                                ");
                        __builder4.OpenComponent<MudListItem<object>>(43);
                        __builder4.AddAttribute(44, "Class", "px-6 py-2");
                        __builder4.AddAttribute(45, "Value", (object)ItemAvailabilityFilterType.Limited);
                        __builder4.AddAttribute(46, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder5) => {
                            __builder5.AddContent(47, Resources.ItemAvailability.LimitedItems);
                            __builder5.AddMarkupContent(48, "\n                                    ");
                            __builder5.OpenComponent<MudChip<string>>(49);
                            __builder5.AddAttribute(50, "Color", (object)Color.Info);
                            __builder5.AddAttribute(51, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder6) => {
                                __builder6.AddContent(52, LimitedItems.Count.ToString());
                            }));
                            __builder5.CloseComponent();
                        }));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(53, "\n                                ");
                        __builder4.OpenComponent<MudDivider>(54);
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(55, "\n                                ");
                        __builder4.OpenComponent<MudListItem<object>>(56);
                        __builder4.AddAttribute(57, "Class", "px-6 py-2");
                        __builder4.AddAttribute(58, "Value", (object)ItemAvailabilityFilterType.Unavailable);
                        __builder4.AddAttribute(59, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder5) => {
                            __builder5.AddContent(60, Resources.ItemAvailability.UnavailableItems);
                            __builder5.AddMarkupContent(61, "\n                                    ");
                            __builder5.OpenComponent<MudChip<string>>(62);
                            __builder5.AddAttribute(63, "Color", (object)Color.Error);
                            __builder5.AddAttribute(64, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder6) => {
                                __builder6.AddContent(65, UnavailableItems.Count.ToString());
                            }));
                            __builder5.CloseComponent();
                        }));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(66, "\n                                ");
                        __builder4.OpenComponent<MudDivider>(67);
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(68, "\n                                ");
                        __builder4.OpenComponent<MudListItem<object>>(69);
                        __builder4.AddAttribute(70, "Class", "px-6 py-2");
                        __builder4.AddAttribute(71, "Value", (object)ItemAvailabilityFilterType.FrequentlyUsed);
                        __builder4.AddAttribute(72, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder5) => {
                            __builder5.AddContent(73, Resources.ItemAvailability.FrequentlyUsed);
                            __builder5.AddMarkupContent(74, "\n                                    ");
                            __builder5.OpenComponent<MudChip<string>>(75);
                            __builder5.AddAttribute(76, "Color", (object)Color.Info);
                            __builder5.AddAttribute(77, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder6) => {
                                __builder6.AddContent(78, FrequentlyUsedItems.Count.ToString());
                            }));
                            __builder5.CloseComponent();
                        }));
                        __builder4.CloseComponent();
                    }));
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(79, "\n                    ");
                __builder2.OpenElement(80, "td");
                __builder2.AddAttribute(81, "b-6ijs9wmrd9");
                __builder2.OpenElement(82, "div");
                // The scroll area takes the same height as the wait and error views, so the dialog
                // keeps its size whatever the state.
                __builder2.AddAttribute(83, "style", "height: " + UIState.SystemDialogContentHeight + "px;");
                __builder2.AddAttribute(84, "class", "scroll-y");
                __builder2.AddAttribute(85, "b-6ijs9wmrd9");
                __builder2.OpenComponent<MudPaper>(86);
                __builder2.AddAttribute(87, "Class", "ma-2");
                __builder2.AddAttribute(88, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder3) => {
                    __builder3.OpenComponent<ItemsComponent>(89);
                    // Receives the rows that pass both the category filter and the search text.
                    __builder3.AddAttribute(90, "Items", (object)FilteredItems);
                    __builder3.CloseComponent();
                    // The clear-search prompt appears only when a search, not just a category, has
                    // left the list empty.
                    if (!FilteredItems.Any() && !string.IsNullOrEmpty(Search)) {
                        __builder3.OpenElement(91, "div");
                        __builder3.AddAttribute(92, "style", "margin: 20px 0; text-align: center;");
                        __builder3.AddAttribute(93, "b-6ijs9wmrd9");
                        __builder3.OpenComponent<BaseButton>(94);
                        __builder3.AddAttribute(95, "TitleCase", (object)true);
                        __builder3.AddAttribute<MouseEventArgs>(96, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>((object)this, ClearSearch));
                        __builder3.AddAttribute(97, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder4) => {
                            __builder4.AddContent(98, Resources.ItemAvailability.ClearSearchFilter);
                        }));
                        __builder3.CloseComponent();
                        __builder3.CloseElement();
                        __builder3.AddMarkupContent(99, "\n                                        <div style=\"height: 100px;\" b-6ijs9wmrd9></div>");
                    }
                }));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
            }
        }));
        __builder.CloseComponent();
    }
}
