/*
 * Shows the service items attached to an expo order as bold name entries in one row, sorted by
 * name and prefixed with a quantity when it is above zero. LoadData builds the list: the resolver
 * supplies key and quantity pairs for the order, and the settings service maps each key to a named
 * setting. Keys with no setting are dropped. Any item in the order that raises StatusChanged
 * triggers a reload and then a debounced re-render. With no entries, nothing is rendered at all.
 */
using Dorroza.Shell.Components;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Stations.Expo.ExpoOrder;

public class ServiceItems : BaseComponent
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // An empty list renders no container, so the order view has no blank row.
        if (_viewModels.Any())
        {
            __builder.OpenComponent<Dorroza.Components.Device.KonStack>(0);
            __builder.AddComponentParameter(1, "Row", true);
            __builder.AddComponentParameter(2, "AlignItems", AlignItems.Center);
            __builder.AddComponentParameter(3, "Class", "ml-2 my-1");
            __builder.AddAttribute(4, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                // Sorting happens on every render rather than in LoadData, so _viewModels itself
                // stays in resolver order.
                foreach (var viewModel in _viewModels.OrderBy(i => i.Name))
                {
                    __builder2.OpenComponent<Dorroza.Components.Device.KonStack>(5);
                    __builder2.AddComponentParameter(6, "Row", true);
                    __builder2.AddComponentParameter(7, "AlignItems", AlignItems.Center);
                    __builder2.AddAttribute(8, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                        __builder3.OpenComponent<MudBlazor.MudText>(9);
                        __builder3.AddComponentParameter(10, "Typo", Typo.body2);
                        __builder3.AddAttribute(11, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.OpenElement(12, "b");
                            __builder4.AddContent(13, GetDisplay(viewModel));
                            __builder4.CloseElement();
                        }));
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();
                }
            }));
            __builder.CloseComponent();
        }
    }

    #region Parameters

    [Parameter]
    public Dorroza.State.IExpoOrder ExpoOrder { get; set; } = null!;

    #endregion
    #region Public - methods

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Register for item change events
        foreach (var item in ExpoOrder.Items)
            item.Changed += ItemChanged;

        // Loaded once here so the first render already has data; later loads happen only in
        // ItemChanged.
        LoadData();
    }
    public override void Dispose()
    {
        // De-Register for item change events
        foreach (var callingItem in ExpoOrder.Items)
            callingItem.Changed -= ItemChanged;
        
        // Allow base to do the real work now.
        base.Dispose();
    }
    #endregion
    #region Event Handlers

    private void ItemChanged(Dorroza.State.IExpoItem expoItem, Dorroza.State.ExpoItemChangeType change)
    {
        // Only StatusChanged causes a reload; other item change types are ignored.
        if(change == Dorroza.State.ExpoItemChangeType.StatusChanged)
        {
            // The reload runs before the re-render request, so the next render reads the new list.
            LoadData();
            ReRenderDebounced();
        }
    }

    #endregion
    #region Implementation

    private class ViewModel
    {
        public string Name { get; set; } = null!;
        public int Quantity { get; set; }    
    }
    /// <summary>
    /// Replaced as a whole by LoadData rather than changed in place.
    /// </summary>
    private List<ViewModel> _viewModels = [];
    private string GetDisplay(ViewModel viewModel)
    {
        // Example: Quantity 2 and Name "Napkins" give "2 x Napkins"; a quantity of 0 or less shows
        // only the name. The n0 format adds group separators, for instance 1500 becomes "1,500"
        // under an en-US culture.
        if (viewModel.Quantity > 0)
            return $"{viewModel.Quantity:n0}" + " x " + viewModel.Name;
        return viewModel.Name;
    }
    private void LoadData()
    {
        List<ViewModel> viewModels = [];

        // Each entry carries a key for the settings lookup (Key) and a quantity (Value).
        var serviceItems = ServiceItemResolver.GetServiceItems(ExpoOrder.Order);

        foreach (var serviceItem in serviceItems)
        {
            var serviceItemSetting = SettingsService.GetServiceItem(serviceItem.Key);
            
            // Ignore it.
            if (serviceItemSetting == null)
                continue;
            
            var vm = new ViewModel()
            {
                Name = serviceItemSetting.Name,
                Quantity = serviceItem.Value,
            };
            viewModels.Add(vm);
        }

        // Built in a local list and then swapped in, so a render never sees a partly filled list.
        _viewModels = viewModels;
    }
    #endregion
    #region Injected

    [Inject]
    private Shell.Resolvers.IServiceItemResolver ServiceItemResolver { get; set; } = null!;

    #endregion
}
