/*
 * Shows a full-screen warning when the current device can't be used, centred by the Empty layout.
 * The screen has a large red warning icon, a bold message chosen from the device's settings, and
 * two large buttons. The first button calls the exit handler and the second opens the admin dialog
 * through its handler. GetMessage is evaluated on every render, so the text reflects
 * CurrentDevice.Settings as it stands at that render; nothing in this component triggers a render
 * when those settings change.
 */
using Dorroza.Shell.Handlers;
using Dorroza.Shell.Services;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Layout;

public class DeviceInvalid : ComponentBase
{
    /// <summary>
    /// Injected services are set by the dependency container before the first render, so
    /// BuildRenderTree and GetMessage use them without null checks.
    /// </summary>
    [Inject] private IOpenAdminDialogHandler OpenAdminDialogHandler { get; set; }
    [Inject] private ICurrentDevice CurrentDevice { get; set; }
    [Inject] private IExitApplicationHandler ExitApplicationHandler { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Everything is passed as Empty's ChildContent. Empty centres the content and also calls
        // LayoutService.Initialized() when it initializes.
        __builder.OpenComponent<global::Dorroza.Shell.Layout.Empty>(0);
        __builder.AddAttribute(1, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<global::MudBlazor.MudIcon>(2);
            __builder2.AddComponentParameter(3, "Icon", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(global::MudBlazor.Icons.Material.Filled.Warning));
            __builder2.AddComponentParameter(4, "Style", (object)"font-size: 9rem;");
            __builder2.AddComponentParameter(5, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(global::MudBlazor.Color.Error));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(6, "\n    ");
            __builder2.OpenComponent<global::MudBlazor.MudText>(7);
            __builder2.AddComponentParameter(8, "Class", (object)"mb-8");
            __builder2.AddComponentParameter(9, "Typo", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Typo>(global::MudBlazor.Typo.h4));
            __builder2.AddAttribute(10, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenElement(11, "b");
                // The message is looked up on each render, so a change to the device settings only
                // shows after the component renders again.
                __builder3.AddContent(12, GetMessage());
                __builder3.CloseElement();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(13, "\n\n    ");
            __builder2.OpenComponent<global::Dorroza.Components.Device.KonButton>(14);
            __builder2.AddComponentParameter(15, "Variant", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Variant>(global::MudBlazor.Variant.Filled));
            __builder2.AddComponentParameter(16, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(global::MudBlazor.Color.Default));
            __builder2.AddComponentParameter(17, "Size", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Size>(global::MudBlazor.Size.Large));
            // The exit handler gets a null argument. Because the callback is created with this
            // component as receiver, the component re-renders after the click is handled.
            __builder2.AddComponentParameter(18, "OnClick", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                () => ExitApplicationHandler.Execute(null)
                )));
            __builder2.AddComponentParameter(19, "Class", (object)"py-4 px-12 mb-4");
            __builder2.AddAttribute(20, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                // ToUpper() without arguments upper-cases the resource text using the current
                // culture.
                __builder3.AddContent(21, global::Dorroza.Shell.Resources.ShutDownApplication.ToUpper());
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(22, "\n\n    ");
            __builder2.OpenComponent<global::Dorroza.Components.Device.KonButton>(23);
            __builder2.AddComponentParameter(24, "Variant", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Variant>(global::MudBlazor.Variant.Filled));
            __builder2.AddComponentParameter(25, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(global::MudBlazor.Color.Default));
            __builder2.AddComponentParameter(26, "Size", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Size>(global::MudBlazor.Size.Large));
            // The lambda returns ExecuteAsync's task, so the callback awaits the dialog handler
            // before the component re-renders.
            __builder2.AddComponentParameter(27, "OnClick", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                () => OpenAdminDialogHandler.ExecuteAsync()
                )));
            // This button has a larger bottom margin (mb-16 against mb-4) than the one above it,
            // which sets the gap below the last button.
            __builder2.AddComponentParameter(28, "Class", (object)"py-4 px-12 mb-16");
            __builder2.AddAttribute(29, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.AddContent(30, global::Dorroza.Shell.Resources.Tools.ToUpper());
            }
            ));
            __builder2.CloseComponent();
        }
        )
        );
        __builder.CloseComponent();
    }

    /// <summary>
    /// Checks run in a fixed order. A null Settings is tested first, so Deleted and Disabled are
    /// only read when Settings exists. Deleted is tested before Disabled, so a device that is both
    /// shows the deleted message. For example, Deleted=false and Disabled=true gives
    /// DeviceDisabled, and both false gives the generic DeviceInvalid text.
    /// </summary>
    private string GetMessage()
        => CurrentDevice.Settings == null
        ? Resources.DeviceNotFound
        : CurrentDevice.Settings.Deleted
            ? Resources.DeviceDeleted
            : CurrentDevice.Settings.Disabled
                ? Resources.DeviceDisabled
                : Resources.DeviceInvalid;
}
