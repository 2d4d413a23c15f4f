/*
 * Shows a list of modifier groups in a SystemDialogComponent titled with Title and returning the
 * ModifierGroups list as its value. The content is a scrollable div sized from
 * UIState.SystemDialogContentHeight. It holds a ModifierGroupsComponent with AutoClose on. Once a
 * change leaves every group passing the child's auto-close check, the child's OnDone closes the
 * dialog through the captured SystemDialogComponent reference. Two-way binding keeps
 * ModifierGroups in step with the child's list.
 */
using Dorroza.Shell.Models.ModifyViews;
using Dorroza.Shell.Views.Bases;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Views.Components.Modify;

public class ModifierGroupsDialogComponent : BaseComponent
{
    /// <summary>
    /// Set by the reference capture at the end of rendering, so it is null until the first render
    /// completes. The OnDone lambda reads it when called, not when rendered.
    /// </summary>
    public SystemDialogComponent systemDialogComponent;

    [Parameter]
    public string Title { get; set; }

    [Parameter]
    public List<ModifierGroupView> ModifierGroups { get; set; } = new List<ModifierGroupView>();

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<SystemDialogComponent>(0);
        __builder.AddAttribute(1, "Title", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Title));
        __builder.AddAttribute(2, "ReturnValue", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<object>(ModifierGroups));
        __builder.AddAttribute(3, "Header", (RenderFragment)((__builder2) =>
        {
        }
        ));
        __builder.AddAttribute(4, "Content", (RenderFragment)((__builder2) =>
        {
            __builder2.OpenElement(5, "div");
            // A fixed pixel height, e.g. a value of 400 gives "height:400px;". Together with the
            // scroll-y class, this keeps the groups inside that height.
            __builder2.AddAttribute(6, "style", "height:" + UIState.SystemDialogContentHeight.ToString() + "px;");
            __builder2.AddAttribute(7, "class", "scroll-y");
            __builder2.OpenComponent<MudPaper>(8);
            __builder2.AddAttribute(9, "Class", "ma-2");
            __builder2.AddAttribute(10, "ChildContent", (RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<ModifierGroupsComponent>(11);
                __builder3.AddAttribute(12, "AutoClose", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                __builder3.AddAttribute<bool>(13, "OnDone", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<bool>>(EventCallback.Factory.Create<bool>(this, () => systemDialogComponent.Close())));
                __builder3.AddAttribute(14, "ModifierGroups", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<List<ModifierGroupView>>(ModifierGroups));
                __builder3.AddAttribute<List<ModifierGroupView>>(15, "ModifierGroupsChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<List<ModifierGroupView>>>(EventCallback.Factory.Create<List<ModifierGroupView>>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => ModifierGroups = __value, ModifierGroups))));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(16, "\n            <div style=\"height: 6px;\"></div>");
            __builder2.CloseElement();
        }
        ));
        // Keeps the rendered SystemDialogComponent so OnDone can call its Close.
        __builder.AddComponentReferenceCapture(17, (__value) =>
        {
            systemDialogComponent = (SystemDialogComponent)__value;
        }
        );
        __builder.CloseComponent();
    }
}
