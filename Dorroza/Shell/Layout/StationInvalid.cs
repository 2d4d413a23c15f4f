/*
 * Renders, inside an Empty container, a red icon, a bold heading explaining the state of the
 * current station's settings, and two large buttons. One button runs ExitApplicationHandler and
 * the other opens the admin dialog through OpenAdminDialogHandler. The heading text comes from
 * GetMessage, which reads CurrentStation.Settings each time the fragment renders, so a re-render
 * shows the current state. Sequence numbers are fixed literals in source order, as the render tree
 * diff requires.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.Handlers;
using Dorroza.Shell.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Dorroza.Shell.Layout;

public class StationInvalid: ComponentBase
{
    private const string WarningIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M1 21h22L12 2 1 21zm12-3h-2v-2h2v2zm0-4h-2v-4h2v4z\"/>";

    // Injections

    [Inject]
    IOpenAdminDialogHandler OpenAdminDialogHandler { get; set; } = default!;

    [Inject]
    ICurrentStation CurrentStation { get; set; } = default!;

    [Inject]
    IExitApplicationHandler ExitApplicationHandler { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Empty>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudIcon>(2);
            content.AddComponentParameter(3, "Icon", WarningIcon);
            content.AddComponentParameter(4, "Style", "font-size: 9rem;");
            content.AddComponentParameter(5, "Color", Color.Error);
            content.CloseComponent();

            content.OpenComponent<MudText>(6);
            content.AddComponentParameter(7, "Class", "mb-8");
            content.AddComponentParameter(8, "Typo", Typo.h4);
            content.AddAttribute(9, "ChildContent", (RenderFragment)(text =>
            {
                text.OpenElement(10, "b");
                text.AddContent(11, GetMessage());
                text.CloseElement();
            }));
            content.CloseComponent();

            content.OpenComponent<KonButton>(12);
            content.AddComponentParameter(13, "Variant", Variant.Filled);
            content.AddComponentParameter(14, "Color", Color.Default);
            content.AddComponentParameter(15, "Size", Size.Large);
            content.AddComponentParameter(16, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ExitApplicationHandler.Execute(null)));
            // mb-4 here, against mb-16 on the second button, keeps the two buttons close together
            // and leaves more room below the pair.
            content.AddComponentParameter(17, "Class", "py-4 px-12 mb-4");
            content.AddAttribute(18, "ChildContent", (RenderFragment)(label => label.AddContent(19, Resources.ShutDownApplication.ToUpper())));
            content.CloseComponent();

            content.OpenComponent<KonButton>(20);
            content.AddComponentParameter(21, "Variant", Variant.Filled);
            content.AddComponentParameter(22, "Color", Color.Default);
            content.AddComponentParameter(23, "Size", Size.Large);
            // The handler's task goes to EventCallback, which awaits it and then re-renders this
            // component.
            content.AddComponentParameter(24, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenAdminDialogHandler.ExecuteAsync()));
            content.AddComponentParameter(25, "Class", "py-4 px-12 mb-16");
            content.AddAttribute(26, "ChildContent", (RenderFragment)(label => label.AddContent(27, Resources.Tools.ToUpper())));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// The checks run in a fixed order and the first match wins. Missing settings give
    /// StationNotFound, and Deleted is tested before Disabled, so settings that are both show
    /// StationDeleted. If none apply, the generic StationInvalid text is returned.
    /// </summary>
    private string GetMessage()
    {
        if (CurrentStation.Settings is null)
        {
            return Resources.StationNotFound;
        }

        if (CurrentStation.Settings.Deleted)
        {
            return Resources.StationDeleted;
        }

        if (CurrentStation.Settings.Disabled)
        {
            return Resources.StationDisabled;
        }

        return Resources.StationInvalid;
    }
}
