/*
 * Code-behind for a Blazor component whose parent passes in an item's expected, actual and
 * canceled timestamps, its workflow number and several status flags. Its one helper turns the
 * workflow number into a display name through the injected settings service.
 */
namespace Dorroza.Shell.Components.Items;

using Resources = Dorroza.Shell.Resources;
using Dorroza.Components.Device;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Microsoft.AspNetCore.Components;
using MudBlazor;

public partial class ItemWorkflow : ComponentBase
{
    [Parameter]
    public DateTimeOffset? ExpectedReleaseTime { get; set; }
    [Parameter]
    public DateTimeOffset? ExpectedStartTime { get; set; }
    [Parameter]
    public DateTimeOffset? ExpectedFinishTime { get; set; }
    [Parameter]
    public DateTimeOffset? CanceledTime { get; set; }
    [Parameter]
    public DateTimeOffset? ReleasedTime { get; set; }
    [Parameter]
    public DateTimeOffset? StartedTime { get; set; }
    [Parameter]
    public DateTimeOffset? FinishedTime { get; set; }
    [Parameter]
    public int? WorkflowNumber { get; set; }
    [Parameter]
    public bool WorkflowMatched { get; set; }
    [Parameter]
    public bool ExcludeFromTiming { get; set; }
    [Parameter]
    public bool Ignored { get; set; }
    [Parameter]
    public bool IsExpoOnly { get; set; }


    private string GetWorkflowName(int? workflowNumber)
    {
        // An item with no workflow gets an empty name rather than the unknown label.
        if (workflowNumber is null)
            return "";
        var workflow = SettingsService.GetWorkflow(workflowNumber.Value, true);
        // A number that the settings lookup does not resolve shows the localized unknown text
        // instead of failing.
        return workflow is not null ? workflow.Name : Resources.Unknown;
    }

    /// <summary>
    /// Blazor fills this before the first render; the default! initializer only silences the
    /// nullable warning.
    /// </summary>
    [Inject]
    private ISettingsService SettingsService { get; set; } = default!;
}
