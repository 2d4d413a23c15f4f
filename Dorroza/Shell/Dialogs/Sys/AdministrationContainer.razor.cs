/*
 * Renders a fixed administration panel: an outlined, flat MudPaper with padding and bottom margin
 * wraps a KonStack with vertical margin, which holds a single AdministrationButtons component and
 * passes it no parameters. It has no state or parameters, so every render produces the same tree.
 */
using Dorroza.Components.Device;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Dialogs.Sys;

public class AdministrationContainer : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<MudPaper>(0);
        __builder.AddComponentParameter(1, "Elevation", 0);
        __builder.AddComponentParameter(2, "Outlined", true);
        __builder.AddComponentParameter(3, "Class", "pa-4 mb-4");
        // ChildContent is passed as a RenderFragment delegate, so the nested KonStack and buttons
        // are built only when MudPaper renders its content.
        __builder.AddAttribute(4, "ChildContent", (RenderFragment)delegate (RenderTreeBuilder __builder2)
        {
            __builder2.OpenComponent<KonStack>(5);
            __builder2.AddComponentParameter(6, "Class", "my-8");
            __builder2.AddAttribute(7, "ChildContent", (RenderFragment)delegate (RenderTreeBuilder __builder3)
            {
                __builder3.OpenComponent<AdministrationButtons>(8);
                __builder3.CloseComponent();
            });
            __builder2.CloseComponent();
        });
        __builder.CloseComponent();
    }
}
