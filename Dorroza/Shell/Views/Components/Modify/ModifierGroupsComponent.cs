/*
 * Lists modifier groups, one ModifierGroupComponent per group with max button counts honored, with
 * dividers between the groups and one more after the last. A change from any group's editor
 * replaces that entry in ModifierGroups and raises ModifierGroupsChanged with the same list. After
 * that, if AutoClose is on and CanAutoClose passes, it raises OnDone with true.
 */
using Dorroza.Shell.Models.ModifyViews;
using Dorroza.Shell.Services.Modifier;
using Dorroza.Shell.Views.Bases;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Views.Components.Modify;

public class ModifierGroupsComponent : BaseComponent
{
    [Inject]
    public IModifierService ModifierService { get; set; }

    [Parameter]
    public List<ModifierGroupView> ModifierGroups { get; set; }

    [Parameter]
    public EventCallback<List<ModifierGroupView>> ModifierGroupsChanged { get; set; }

    [Parameter]
    public EventCallback<bool> OnDone { get; set; }

    [Parameter]
    public bool AutoClose { get; set; } = false;

    void Done()
    {
        OnDone.InvokeAsync(true);
    }

    /// <summary>
    /// The index comes from the render loop. The parent is told first, and the auto-close check
    /// then runs on the updated list.
    /// </summary>
    public async Task ModifierGroupChangedHandler(int index, ModifierGroupView modifierGroupModel)
    {
        ModifierGroups[index] = modifierGroupModel;
        await ModifierGroupsChanged.InvokeAsync(ModifierGroups);


        if (AutoClose && CanAutoClose())
            Done();
    }

    /// <summary>
    /// An empty list passes. Each group must report MinimumSatisfied. A group with Min set is also
    /// held back while Max is above SelectedCount: for example, Max 3 with 2 selected returns
    /// false, while 3 selected lets it through.
    /// </summary>
    public bool CanAutoClose()
    {
        foreach (var modifierGroup in ModifierGroups)
        {
            if (!modifierGroup.MinimumSatisfied)
                return false;

            if (modifierGroup.Min != null && modifierGroup.Max > modifierGroup.SelectedCount)
                return false;
        }

        return true;
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        for (var i = 0; i < ModifierGroups.Count; i++)
        {
            // Copy of i for the callback. Without it the lambda would read i after the loop, when
            // it equals Count and indexes past the list.
            var loopindex = i;
            __builder.OpenComponent<Dorroza.Shell.Views.Components.Modify.ModifierGroupComponent>(0);
            __builder.AddAttribute(1, "HonorMaxButtonCount", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            __builder.AddAttribute(2, "ModifierGroup", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ModifierGroupView>(ModifierGroups[loopindex]));
            __builder.AddAttribute<ModifierGroupView>(3, "ModifierGroupChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<ModifierGroupView>>(EventCallback.Factory.Create<ModifierGroupView>(this, (ModifierGroupView e) => ModifierGroupChangedHandler(loopindex, e))));
            __builder.CloseComponent();

            // No divider after the last group, because a single closing divider is added after the
            // loop.
            if (i != ModifierGroups.Count - 1)
            {
                __builder.OpenComponent<MudDivider>(4);
                __builder.CloseComponent();
            }
        }

        __builder.OpenComponent<MudDivider>(5);
        __builder.CloseComponent();
    }
}
