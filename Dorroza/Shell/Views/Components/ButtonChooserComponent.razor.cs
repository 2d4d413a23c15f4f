/*
 * Shows a dialog that lists one large button per choice and closes as soon as one is pressed,
 * returning that choice, while a single Cancel action dismisses it instead. The dialog instance
 * arrives as a cascading parameter, so the component works only when hosted inside a MudBlazor
 * dialog. Choices must be set before the first render.
 */
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Views.Bases;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using MudBlazor;

namespace Dorroza.Shell.Views.Components;

public class ButtonChooserComponent : BaseComponent
{
    /// <summary>
    /// Supplied by the hosting dialog; KeyPressed, Ok and Cancel all close through it, and the
    /// heading text is read from its Title.
    /// </summary>
    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; } = null;

    [Parameter]
    public List<ButtonChoice> Choices { get; set; }

    public string Title { get; set; } = null;

    public object SelectedItem { get; set; }

    public bool SelectionRequired { get; set; }

    /// <summary>
    /// Records the pressed choice in SelectedItem before closing, so code holding this component
    /// instance can read it as well as the dialog result.
    /// </summary>
    private void KeyPressed(ButtonChoice button)
    {
        SelectedItem = button;

        MudDialog.Close(button);
    }

    public void Ok()
    {
        MudDialog.Close(DialogResult.Ok(true));
    }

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
            // The heading shows the hosting dialog's title, not this component's Title property.
            content.AddContent(6, MudDialog.Title);
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(8, "div");
            content.AddAttribute(9, "style", "margin: 12px auto 8px auto;");
            content.OpenComponent<MudList<string>>(10);
            content.AddAttribute(11, "ChildContent", (RenderFragment)(list =>
            {
                // Each iteration gets its own button variable, so every OnClick closure reports
                // the choice it was rendered for; a null Choices list throws here.
                foreach (var button in Choices)
                {
                    list.OpenComponent<BaseButton>(12);
                    list.AddAttribute(13, "Size", Size.Large);
                    list.AddAttribute(14, "Class", "ma-1");
                    list.AddAttribute(15, "Tag", (object)button);
                    list.AddAttribute(16, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => KeyPressed(button)));
                    list.AddAttribute(17, "ChildContent", (RenderFragment)(label => label.AddContent(18, button.Label)));
                    list.CloseComponent();
                }
            }));
            content.CloseComponent();
            content.CloseElement();
        }));

        builder.AddAttribute(19, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<BaseButton>(20);
            actions.AddAttribute(21, "Size", Size.Large);
            actions.AddAttribute(22, "MudColor", Color.Primary);
            actions.AddAttribute(23, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Cancel()));
            actions.AddAttribute(24, "ChildContent", (RenderFragment)(label => label.AddContent(25, Resources.App.Cancel)));
            actions.CloseComponent();
        }));

        builder.CloseComponent();
    }
}

/// <summary>
/// Label becomes the button text; the whole ButtonChoice, Tag included, is what KeyPressed passes
/// to Close.
/// </summary>
public class ButtonChoice
{
    public string Label { get; set; } = null;

    public object Tag;
}
