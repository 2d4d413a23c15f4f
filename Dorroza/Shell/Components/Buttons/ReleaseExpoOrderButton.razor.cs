/*
 * Renders a release button for an expo order only while the order is neither released nor
 * canceled. Clicks go through StateActionButton, which awaits Confirm, then calls Release, then
 * waits until ExpoOrder.IsReleased becomes true. Release sends a manual ReleaseExpoOrder command
 * through the state service and then raises OnReleased. The component subscribes to the order's
 * Changed event on init and unsubscribes on dispose. It re-renders on release or print changes, so
 * the button disappears once the order is released.
 */
using Dorroza.State.Services;
using MudBlazor;

namespace Dorroza.Shell.Components.Buttons;

public class ReleaseExpoOrderButton : BaseComponent
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // This is checked on every render, and the re-render started by ExpoOrderChanged is what
        // removes the button after release.
        if (!ExpoOrder.IsReleased && !ExpoOrder.IsCanceled)
        {
            __builder.OpenComponent<StateActionButton>(0);
            __builder.AddComponentParameter(1, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Release));
            __builder.AddComponentParameter(2, "Confirmation", Confirm);
            __builder.AddComponentParameter(3, "Variant", Variant.Outlined);
            __builder.AddComponentParameter(4, "Size", Size.Large);
            // StateActionButton keeps its busy overlay until this returns true, so the spinner
            // covers the gap between sending the command and the state showing the release.
            __builder.AddComponentParameter(5, "WaitForCondition", () => ExpoOrder.IsReleased);
            __builder.AddComponentParameter(6, "Class", Class);
            __builder.AddComponentParameter(7, "Color", Color.Warning);
            __builder.AddComponentParameter(8, "StartIcon", "<path d=\"M11 21h-1l1-7H7.5c-.58 0-.57-.32-.38-.66.19-.34.05-.08.07-.12C8.48 10.94 10.42 7.54 13 3h1l-1 7h3.5c.49 0 .56.33.47.51l-.07.15C12.96 17.55 11 21 11 21z\"/>");
            __builder.AddAttribute(9, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder2 =>
            {
                __builder2.AddContent(10, ButtonInfoProvider.ExpoReleaseLabel(ExpoOrder.DestinationNumber));
            }));
            __builder.CloseComponent();
        }
    }

    [Microsoft.AspNetCore.Components.Parameter]
    public Dorroza.State.IExpoOrder ExpoOrder { get; set; }

    [Microsoft.AspNetCore.Components.Parameter]
    public Microsoft.AspNetCore.Components.EventCallback OnReleased { get; set; }

    [Microsoft.AspNetCore.Components.Parameter]
    public string Class { get; set; }

    [Microsoft.AspNetCore.Components.Inject]
    private Dorroza.Shell.Resolvers.IButtonInfoProvider ButtonInfoProvider { get; set; }

    [Microsoft.AspNetCore.Components.Inject]
    private Dorroza.Components.Device.IMessageDialogService MessageDialogService { get; set; }

    [Microsoft.AspNetCore.Components.Inject]
    private Dorroza.State.Services.IStateService StateService { get; set; }

    private readonly string _label = Dorroza.Shell.Resources.Rush;

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // ExpoOrder must be set before initialization. The handler is removed in Dispose, so the
        // order's event no longer holds a reference to this component after disposal.
        ExpoOrder.Changed += ExpoOrderChanged;
    }

    public override void Dispose()
    {
        ExpoOrder.Changed -= ExpoOrderChanged;
        base.Dispose();
    }

    private void ExpoOrderChanged(Dorroza.State.IExpoOrder expoOrder, Dorroza.State.ExpoOrderChangeType change)
    {
        if (change == Dorroza.State.ExpoOrderChangeType.Released ||
            change == Dorroza.State.ExpoOrderChangeType.Printed)
        {
            ReRender();
        }
    }

    /// <summary>
    /// A canceled order skips the prompt. Otherwise the dialog's answer decides whether
    /// StateActionButton goes on to call Release.
    /// </summary>
    private async Task<bool> Confirm()
    {
        if (ExpoOrder.IsCanceled)
        {
            return true;
        }

        return await MessageDialogService.PromptConfirmAsync(Dorroza.Shell.Resources.ConfirmReleaseOrder, _label,
            Dorroza.Shell.Resources.Cancel);
    }

    private async Task Release()
    {
        // This check prevents a second command if the order was already released. OnReleased is
        // raised in either case.
        if (!ExpoOrder.IsReleased)
        {
            var command = new ReleaseExpoOrder()
            {
                Id = ExpoOrder.Id,
                Manual = true,
                Order = ExpoOrder.Order.Id,
                Station = CurrentStation.Settings.Number
            };
            await StateService.ReleaseExpoOrderAsync(command);
        }

        if (OnReleased.HasDelegate)
        {
            OnReleased.InvokeAsync();
        }
    }
}
