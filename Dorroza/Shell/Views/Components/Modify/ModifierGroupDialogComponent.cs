/*
 * Shows one modifier group in a SystemDialogComponent, titled with the group's Name and returning
 * the group itself as the dialog's value. The group is edited through a ModifierGroupComponent
 * with HonorMaxButtonCount off. Its ModifierGroupChanged callback replaces ModifierGroup, so the
 * next render passes the new instance to the title, the return value and the editor alike.
 */
using Dorroza.Shell.Models.ModifyViews;
using Dorroza.Shell.Views.Bases;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Views.Components.Modify;

public class ModifierGroupDialogComponent : BaseComponent
{
    /// <summary>
    /// Cascaded in by the MudBlazor dialog host. Done closes the dialog through it, so Done can
    /// only run while this component is hosted as a dialog.
    /// </summary>
    [CascadingParameter]
    IMudDialogInstance MudDialog { get; set; } = null!;

    [Parameter]
    public ModifierGroupView ModifierGroup { get; set; } = new ModifierGroupView();

    /// <summary>
    /// True closes with DialogResult.Ok carrying the current ModifierGroup, which may be a
    /// different instance from the one passed in if the editor replaced it. False closes with a
    /// cancelled result and no data.
    /// </summary>
    void Done(bool result)
    {
        if (result)
            this.MudDialog.Close(DialogResult.Ok(ModifierGroup));
        else
            this.MudDialog.Close(DialogResult.Cancel());
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<SystemDialogComponent>(0);
        __builder.AddAttribute(1, "Title", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(ModifierGroup.Name));
        __builder.AddAttribute(2, "ReturnValue", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<object>(ModifierGroup));
        __builder.AddAttribute(3, "Header", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
        {
        }
        ));
        __builder.AddAttribute(4, "Content", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
        {
            __builder2.OpenComponent<Dorroza.Shell.Views.Components.Modify.ModifierGroupComponent>(5);
            __builder2.AddAttribute(6, "HonorMaxButtonCount", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
            __builder2.AddAttribute(7, "ModifierGroup", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Dorroza.Shell.Models.ModifyViews.ModifierGroupView>(ModifierGroup));
            // Two-way binding: the editor's new group is assigned back to ModifierGroup, and this
            // component re-renders as the callback's receiver.
            __builder2.AddAttribute<Dorroza.Shell.Models.ModifyViews.ModifierGroupView>(8, "ModifierGroupChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Dorroza.Shell.Models.ModifyViews.ModifierGroupView>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Dorroza.Shell.Models.ModifyViews.ModifierGroupView>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => ModifierGroup = __value, ModifierGroup))));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
    }
}
