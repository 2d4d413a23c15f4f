using Dorroza.Components.Device;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Components.Chips;

/// <summary>A chip indicating that the associated item has been overdue for release</summary>
public class ItemOverdueChip : ComponentBase, IDisposable
{
    /// <summary>Indicates whether or not the chip should be visible</summary>
    private bool _isVisible;

    /// <summary>The unique identifier for the action that will show the chip when it becomes overdue</summary>
    private Guid? _taskId;

    /// <summary>The action scheduler to use to schedule changes to the display</summary>
    [Inject] private IActionScheduler ActionScheduler { get; set; }

    /// <summary>The date and time that the item was predicted to start production</summary>
    [Parameter] public DateTimeOffset StartedTime { get; set; }

    /// <summary>The number of seconds that the item was predicted to take to complete once it has started</summary>
    [Parameter] public int PredictedDuration { get; set; }

    /// <inheritdoc/>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!_isVisible)
        {
            return;
        }

        builder.OpenComponent<KonChip<string>>(0);
        builder.AddComponentParameter(1, "Size", (Size?)Size.Small);
        builder.AddComponentParameter(2, "Class", "pa-4 rounded-pill");
        builder.AddComponentParameter(3, "Color", (Color?)Color.Error);
        builder.AddComponentParameter(4, "Variant", (Variant?)Variant.Filled);
        builder.AddComponentParameter(5, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><g><path d=\"M15,1H9v2h6V1z M11,14h2V8h-2V14z M19.03,7.39l1.42-1.42c-0.43-0.51-0.9-0.99-1.41-1.41l-1.42,1.42 C16.07,4.74,14.12,4,12,4c-4.97,0-9,4.03-9,9s4.02,9,9,9s9-4.03,9-9C21,10.88,20.26,8.93,19.03,7.39z M12,20c-3.87,0-7-3.13-7-7 s3.13-7,7-7s7,3.13,7,7S15.87,20,12,20z\"/></g></g></g>");
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(label => label.AddContent(7, Resources.Overdue)));
        builder.CloseComponent();
    }

    /// <inheritdoc/>
    protected override void OnInitialized()
    {
        // If it is already predicted to be overdue:
        DateTimeOffset overdueTime = StartedTime.AddSeconds(PredictedDuration);
        // An overdue time equal to now counts as already overdue, so the chip shows at once
        // instead of waiting for a scheduler tick.
        if (overdueTime <= DateTimeOffset.Now)
        {
            // Display the chip now and return.
            Refresh();
            // Returning here leaves _taskId null, which Dispose passes to Cancel.
            return;
        }

        // Otherwise, schedule an action to show the chip accordingly.
        _taskId = ActionScheduler.RunAt(overdueTime, Refresh);
    }

    /// <inheritdoc/>
    public void Dispose()
    {
        // The pending action is cancelled so Refresh does not run against a disposed component.
        ActionScheduler.Cancel(_taskId);
    }

    /// <summary>Marks the chip as visible and prompts a redraw</summary>
    private void Refresh()
    {
        _isVisible = true;
        // Refresh may run on a scheduler thread, so the redraw is marshalled through InvokeAsync
        // onto the renderer's context.
        InvokeAsync(StateHasChanged);
    }
}
