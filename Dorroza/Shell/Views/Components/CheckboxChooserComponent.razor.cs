/*
 * Shows a dialog of checkboxes, one per choice, with Cancel and OK actions. Ticking a box writes
 * straight into that CheckboxChoice's Selected flag, so the caller reads the results from its own
 * Choices list after the dialog closes. OK closes the dialog only when at least ChoicesRequired
 * boxes are ticked; otherwise an error prompt appears and the dialog stays open. Like the button
 * chooser, it needs a cascaded dialog instance and a non-null Choices list.
 */
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Views.Bases;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using MudBlazor;

namespace Dorroza.Shell.Views.Components;

public class CheckboxChooserComponent : BaseComponent
{
    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; } = null!;

    [Parameter]
    public List<CheckboxChoice> Choices { get; set; }

    public string Title { get; set; } = null;

    /// <summary>
    /// Minimum number of ticked choices that OK accepts; zero or a negative value lets OK close
    /// with nothing ticked.
    /// </summary>
    [Parameter]
    public int ChoicesRequired { get; set; }

    public void Ok()
    {
        // Ticks are counted at the moment OK is pressed: with ChoicesRequired 2 and one box
        // ticked, 1 < 2, so the error shows and nothing closes; with two ticked, the dialog closes
        // with Ok(true).
        if (Choices.Where(i => i.Selected).Count() < ChoicesRequired)
        {
            // The prompt is started without being awaited, so Ok returns at once while the dialog
            // remains open.
            MessageDialogService.PromptErrorAsync($"{Resources.App.PleaseSelectAtLeast} {ChoicesRequired}.");
        }
        else
            MudDialog.Close(DialogResult.Ok(true));
    }

    /// <summary>
    /// Cancelling does not undo ticks: Selected values already changed through ValueChanged stay
    /// changed in the caller's objects.
    /// </summary>
    public void Cancel()
    {
        MudDialog.Cancel();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);

        builder.AddAttribute(1, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenElement(2, "div");
            content.AddAttribute(3, "style", "margin: 12px auto 0px auto; text-align: center;");
            content.AddAttribute(4, "class", "promptbutton-title");
            content.OpenElement(5, "span");
            content.AddContent(6, MudDialog.Title);
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(8, "div");
            content.AddAttribute(9, "style", "margin: 12px auto 8px auto;");
            content.OpenComponent<MudList<string>>(10);
            content.AddAttribute(11, "Dense", true);
            content.AddAttribute(12, "Gutters", false);
            content.AddAttribute(13, "ChildContent", (RenderFragment)(list =>
            {
                foreach (var choice in Choices)
                {
                    list.OpenComponent<MudListItem<string>>(14);
                    list.AddAttribute(15, "Dense", true);
                    list.AddAttribute(16, "Gutters", false);
                    list.AddAttribute(17, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudCheckBox<bool>>(18);
                        item.AddAttribute(19, "Label", choice.Label);
                        item.AddAttribute(20, "Tag", (object)choice);
                        item.AddAttribute(21, "Dense", true);
                        item.AddAttribute(22, "Class", "true");
                        // Value reflects the choice's current Selected value, so re-renders keep
                        // ticks made earlier.
                        item.AddAttribute(23, "Value", choice.Selected);
                        // Writing to the choice object rather than to component state is what
                        // carries the selection back to the caller.
                        item.AddAttribute(24, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => choice.Selected = value));
                        item.CloseComponent();
                    }));
                    list.CloseComponent();
                }
            }));
            content.CloseComponent();
            content.CloseElement();
        }));

        builder.AddAttribute(25, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(26);
            actions.AddAttribute(27, "Variant", Variant.Filled);
            actions.AddAttribute(28, "Color", Color.Primary);
            actions.AddAttribute(29, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Cancel()));
            actions.AddAttribute(30, "ChildContent", (RenderFragment)(label => label.AddContent(31, Resources.App.Cancel)));
            actions.CloseComponent();

            actions.AddMarkupContent(32, " ");

            actions.OpenComponent<MudButton>(33);
            actions.AddAttribute(34, "Variant", Variant.Filled);
            actions.AddAttribute(35, "Color", Color.Primary);
            actions.AddAttribute(36, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Ok()));
            actions.AddAttribute(37, "ChildContent", (RenderFragment)(label => label.AddContent(38, Resources.App.OK)));
            actions.CloseComponent();
        }));

        builder.CloseComponent();
    }
}

/// <summary>
/// Label is the checkbox text, and Selected is both the initial tick state and the result. Tag is
/// never read by the chooser.
/// </summary>
public class CheckboxChoice
{
    public string Label { get; set; } = null;
    public bool Selected { get; set; }
    public object? Tag { get; set; } = null;
}
