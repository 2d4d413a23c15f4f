/*
 * Shows an order's requested finish time in a small chip whose color tracks lateness. The color is
 * default before the target, warning once the target passes and error once the late threshold also
 * passes; with no threshold it turns to error at the target. Because the color depends on the
 * clock, OnInitialized uses the injected scheduler to book a one-shot callback at the next moment
 * the color would change. Refresh re-renders and books the next one, and Dispose cancels whatever
 * is pending.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.Extensions;
using Dorroza.State;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Components.Chips;

public class RequestedFinishTimeChip : BaseComponent
{
    [Inject]
    private IActionScheduler ActionScheduler { get; set; } = null!;

    [Parameter]
    public IOrder Order { get; set; } = null!;

    /// <summary>
    /// Handle of the pending scheduled refresh, passed back to Cancel; null until a refresh has
    /// been scheduled.
    /// </summary>
    private Guid? _token;

    protected override void OnInitialized()
    {
        base.OnInitialized();

        ScheduleUpdate();
    }

    public override void Dispose()
    {
        ActionScheduler.Cancel(_token);

        base.Dispose();
    }

    private void ScheduleUpdate()
    {
        // Cancelling first keeps at most one pending refresh for this chip.
        ActionScheduler.Cancel(_token);

        var nextUpdate = GetNextUpdate();
        if (nextUpdate.HasValue)
        {
            _token = ActionScheduler.RunAt(nextUpdate.Value, Refresh);
        }
    }

    private void Refresh()
    {
        ReRender();
        ScheduleUpdate();
    }

    /// <summary>
    /// Returns the next color boundary, matching GetColor. With a requested time of 10:05 and a
    /// 5-minute threshold, it returns 10:05 when called at 10:02 and 10:10 when called at 10:07.
    /// From 10:10 on it returns null, so rescheduling stops.
    /// </summary>
    private DateTimeOffset? GetNextUpdate()
    {
        if (!Order.RequestedFinishTime.HasValue)
        {
            return null;
        }

        var now = DateTimeOffset.Now;
        var target = Order.RequestedFinishTime.Value.TruncateToMinutes();
        if (Order.LateThreshold.HasValue)
        {
            var late = target + Order.LateThreshold.Value;
            if (now < target)
            {
                return target;
            }
            if (now < late)
            {
                return late;
            }
        }
        else if (target > now)
        {
            // Without a threshold there is a single boundary, and this returns the requested time
            // itself rather than the truncated target.
            return Order.RequestedFinishTime;
        }

        return null;
    }

    private Color GetColor()
    {
        if (!Order.RequestedFinishTime.HasValue)
        {
            return Color.Default;
        }

        var now = DateTimeOffset.Now;
        var target = Order.RequestedFinishTime.Value.TruncateToMinutes();
        if (Order.LateThreshold.HasValue)
        {
            // The boundaries use <=, so the color has already changed when the refresh scheduled
            // for that exact moment re-renders.
            if (target + Order.LateThreshold.Value <= now)
            {
                return Color.Error;
            }
            if (target <= now)
            {
                return Color.Warning;
            }
        }
        else if (target <= now)
        {
            return Color.Error;
        }

        return Color.Default;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<KonChip<String>>(0);
        builder.AddComponentParameter(1, "Size", Size.Small);
        builder.AddComponentParameter(2, "Color", GetColor());
        builder.AddComponentParameter(3, "Class", "px-4");

        builder.AddAttribute(4, "ChildContent", (RenderFragment)((__builder2) =>
        {
            __builder2.OpenElement(5, "b");
            __builder2.OpenComponent<Display.DateTimeDisplay>(6);
            __builder2.AddComponentParameter(7, "Value", Order.RequestedFinishTime);
            __builder2.AddComponentParameter(8, "ShowSeconds", false);
            __builder2.CloseComponent();
            __builder2.CloseElement();
        }));

        builder.CloseComponent();
    }
}
