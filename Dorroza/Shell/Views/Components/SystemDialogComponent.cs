using MudBlazor;

namespace Dorroza.Shell.Views.Components;

/// <summary>
/// The frame of the shell's dialogs: a title, a header, the content, and the value the dialog
/// closes with. Declared from its callers: nothing of this program calls it.
/// </summary>
public class SystemDialogComponent : ComponentBase
{
    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; } = null!;

    [Parameter]
    public string Title { get; set; }

    [Parameter]
    public object ReturnValue { get; set; }

    [Parameter]
    public RenderFragment Header { get; set; }

    [Parameter]
    public RenderFragment Content { get; set; }

    public void Close() => MudDialog.Close(DialogResult.Ok(ReturnValue));
}
