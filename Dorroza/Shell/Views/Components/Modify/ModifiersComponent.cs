/*
 * Handlers for the nested modifier list: group edits replace entries in ModifierGroups and are
 * passed up via ModifierGroupsChanged, and groups can be edited in a dialog opened through
 * IModifierService.
 */
using Dorroza.Shell.Models.ModifyViews;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.Modifier;
using Dorroza.Shell.Views.Bases;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Views.Components.Modify;

public partial class ModifiersComponent : BaseComponent
{
    [Inject]
    public IModifierService ModifierService { get; set; }

    [Parameter]
    public List<ModifierGroupView> ModifierGroups { get; set; }

    [Parameter]
    public EventCallback<List<ModifierGroupView>> ModifierGroupsChanged { get; set; }

    [Parameter]
    public int Level { get; set; }

    /// <summary>
    /// The whole list is raised, not only the changed group.
    /// </summary>
    public async Task ModifierGroupChangedHandler(int index, ModifierGroupView modifierGroupModel)
    {
        ModifierGroups[index] = modifierGroupModel;
        await ModifierGroupsChanged.InvokeAsync(ModifierGroups);
    }

    /// <summary>
    /// Awaits the dialog, so the parent is notified only after it closes.
    /// </summary>
    public async Task EditGroupAsync(ModifierGroupView modifierGroup)
    {
        modifierGroup = await ModifierService.OpenModifierGroupDialogAsync(modifierGroup);
        
        await ModifierGroupsChanged.InvokeAsync(ModifierGroups);
    }
}
