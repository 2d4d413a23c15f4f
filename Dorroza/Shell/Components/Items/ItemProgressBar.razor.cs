/*
 * Draws a linear bar showing elapsed time since StartedTime against Duration seconds, on a 0–100
 * scale. It also keeps the bar moving with a self-rescheduling timer. OnInitialized, and
 * OnParametersSet when the start time differs, call Run. Run cancels any pending task and, while
 * the bar is not full, schedules Refresh. Refresh re-renders and calls Run again, so the loop ends
 * once GetValue reaches _max. Dispose cancels whatever task is still pending. GetColor and
 * GetValue share the same flags, and GetColor calls GetValue to spot overrun.
 */
using Dorroza.State;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using MudBlazor;
using Dorroza.Shell.Extensions;

namespace Dorroza.Shell.Components.Items;

/// <summary>
/// Item progress bar
/// </summary>
public class ItemProgressBar : ComponentBase, IDisposable
{
    /// <summary>
    /// Holds the single pending refresh, which is tracked through _taskId.
    /// </summary>
    [Inject]
    private IActionScheduler ActionScheduler { get; set; }

    /// <summary>
    /// The height of the progress bar.
    /// </summary>
    [Parameter]
    public int Height { get; set; } = 4;

    /// <summary>
    /// The duration.
    /// </summary>
    [Parameter]
    public int Duration { get; set; }

    /// <summary>
    /// The item's started time.
    /// </summary>
    [Parameter]
    public DateTimeOffset? StartedTime { get; set; }

    /// <summary>
    /// Whether the order item is approved.
    /// </summary>
    [Parameter]
    public bool IsApproved { get; set; }

    /// <summary>
    /// Whether the item is cancelled.
    /// </summary>
    [Parameter]
    public bool IsCancelled { get; set; }

    /// <summary>
    /// The item status
    /// </summary>
    [Parameter]
    public Status Status { get; set; }

    /// <summary>
    /// The fragment.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<MudProgressLinear>(0);
        __builder.AddComponentParameter(1, "Color", GetColor());
        __builder.AddComponentParameter(2, "Value", GetValue());
        __builder.AddComponentParameter(3, "Max", _max);
        __builder.AddComponentParameter(4, "Style", $"height: {Height}px;");
        __builder.AddComponentParameter(5, "Class", "item-progress-bar");
        __builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        // Records the start time seen at initialization. OnParametersSet compares incoming values
        // against it.
        _startedTime = StartedTime;
        Run();
    }

    protected override void OnParametersSet()
    {
        // Rescheduling only when the start time differs stops every parent re-render from
        // restarting the timer.
        if (StartedTime != _startedTime)
        {
            Run();
        }
    }

    public void Dispose()
    {
        // Cancelling here stops Refresh from firing after the component is gone.
        ActionScheduler.Cancel(_taskId);
    }

    /// <summary>
    /// Precedence matters. Cancelled and approved are dark, finished is success, and a zero
    /// duration is transparent. A full bar on a running item is error, meaning elapsed time has
    /// reached Duration. Anything else is info.
    /// </summary>
    private MudBlazor.Color GetColor()
    {
        if (IsCancelled)
        {
            return MudBlazor.Color.Dark;
        }

        if (IsApproved)
        {
            return Color.Dark;
        }

        if (Status == Status.Finished)
        {
            return Color.Success;
        }

        if (Duration == 0)
        {
            return Color.Transparent;
        }

        if (GetValue() >= _max)
        {
            return Color.Error;
        }

        return Color.Info;
    }

    /// <summary>
    /// Finished, zero-duration, approved and cancelled items all show a full bar. A running item
    /// with no start time shows empty.
    /// </summary>
    private double GetValue()
    {
        if (Status == Status.Finished)
        {
            return _max;
        }

        if (Duration == 0)
        {
            return _max;
        }

        if (IsApproved)
        {
            return _max;
        }

        if (IsCancelled)
        {
            return _max;
        }

        if (StartedTime is null)
        {
            return 0;
        }

        var now = DateTimeOffset.Now;
        // Elapsed seconds are measured from the start time rounded up to a whole second.
        var seconds = (now - ((DateTimeOffset)StartedTime).RoundUpToWholeSecond()).TotalSeconds;

        if (seconds < Duration)
        {
            // For example, with Duration 300 and 150 seconds elapsed, the value is 150/300*100 =
            // 50. After 1 second it would be about 0.33, so Math.Max raises it to 1 to keep a
            // visible sliver.
            return Math.Max(seconds / Duration * _max, 1);
        }

        return _max;
    }

    private void Refresh()
    {
        // StateHasChanged goes through InvokeAsync so that the scheduler's callback is dispatched
        // onto the component's renderer context.
        InvokeAsync(StateHasChanged);
        Run();
    }

    private void Run()
    {
        // Cancelling first means at most one refresh is ever pending for this component.
        ActionScheduler.Cancel(_taskId);

        if (GetValue() < _max && StartedTime is not null)
        {
            // The interval is one percent of Duration in seconds, but never less than 10 seconds.
            // Duration 300 gives 3, raised to 10 seconds; Duration 2000 gives 20 seconds.
            var duration = Math.Max(Duration / _max, 10);
            var runAt = DateTimeOffset.Now.AddSeconds(duration);
            _taskId = ActionScheduler.RunAt(runAt, Refresh);
        }
    }

    /// <summary>
    /// The bar's full-scale value. It is also the value that stops rescheduling.
    /// </summary>
    private const double _max = 100;
    private Guid? _taskId;
    private DateTimeOffset? _startedTime;
}
