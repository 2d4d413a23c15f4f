/*
 * Blazor dialog component that turns its bound order item into a modify view and shows the item's
 * name and currency-formatted price once loading succeeds. Each time parameters are set, it marks
 * itself as processing and re-renders, maps the item, then re-renders as rendered, or as error
 * with a log entry if the mapping throws.
 */
using Dorroza.Ordering.State;
using Dorroza.Shell.Models;
using Dorroza.Shell.Models.ModifyViews;
using Dorroza.Shell.Services.Modifier;
using Dorroza.Shell.Services.Views;
using Dorroza.Shell.Views.Bases;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Views.Components.Modify;

public partial class ModifyDialogComponent : BaseComponent
{
    [Inject]
    public IModifierService ModifierService { get; set; } = default!;
    [Inject]
    public IModifyViewService ModifyViewService { get; set; } = default!;

    [Parameter]
    public IOrderItem OrderItem { get; set; } = default!;

    public ModifyView ModifyView { get; set; } = default!;

    /// <summary>
    /// ModifyView stays unset until mapping succeeds, so Title and Header read it only in the
    /// rendered state.
    /// </summary>
    public string Title => State == ComponentState.Rendered ? ModifyView.ItemName : Resources.Modify.Loading;
    public string Header => State == ComponentState.Rendered ? ModifyView.ItemPrice.ToString("C") : "";

    protected override void OnInitialized()
    {
        State = ComponentState.Processing;
        base.OnInitialized();
    }

    protected override async Task OnParametersSetAsync()
    {
        await LoadDataAsync();
        await base.OnParametersSetAsync();
    }

    public async Task LoadDataAsync()
    {
        State = ComponentState.Processing;
        // This renders the processing state, which shows the loading title, before the mapping
        // starts.
        await InvokeAsync(StateHasChanged);

        try
        {
            await Task.Delay(0);
            ModifyView = ModifyViewService.MapToModifyView(OrderItem);
            State = ComponentState.Rendered;
        }
        catch (Exception e)
        {
            State = ComponentState.Error;
            Logger.Error(e, "Error loading modifiers.");
        }
        // This runs after both the success and error paths, so the final state is always rendered.
        await InvokeAsync(StateHasChanged);
    }
}
