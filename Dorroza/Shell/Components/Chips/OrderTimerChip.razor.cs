using Dorroza.Shell.Extensions;
using Dorroza.State;
using Dorroza.State.Changes;
using Dorroza.Settings.Site;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Components.Chips;

/// <summary>A chip that displays a total elapsed order time</summary>
public class OrderTimerChip : BaseComponent
{
    /// <summary>The unique identifier for the action that will adjust the chip color when the overdue threshold is met</summary>
    private Guid? _overdueTaskToken;

    /// <summary>The unique identifier for the action that will adjust the chip color when the warning threshold is met</summary>
    private Guid? _warningTaskToken;

    /// <summary>The time when the timer must turn red</summary>
    private Threshold? _overdueThreshold;

    /// <summary>The time when the timer should turn orange</summary>
    private Threshold? _warningThreshold;

    /// <summary>The time at which the timer should start counting</summary>
    private DateTimeOffset _startTime;

    /// <summary>The action scheduler to use to schedule changes to the display</summary>
    [Inject] private IActionScheduler ActionScheduler { get; set; }

    /// <summary>The date and time that the associated receipt was created</summary>
    [Parameter] public DateTimeOffset Created { get; set; }

    /// <summary>The specific destination to listen for changes on</summary>
    [Parameter] public int? Destination { get; set; }

    /// <inheritdoc/>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudChip<string>>(0);
        builder.AddComponentParameter(1, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><g><path d=\"M15,1H9v2h6V1z M11,14h2V8h-2V14z M19.03,7.39l1.42-1.42c-0.43-0.51-0.9-0.99-1.41-1.41l-1.42,1.42 C16.07,4.74,14.12,4,12,4c-4.97,0-9,4.03-9,9s4.02,9,9,9s9-4.03,9-9C21,10.88,20.26,8.93,19.03,7.39z M12,20c-3.87,0-7-3.13-7-7 s3.13-7,7-7s7,3.13,7,7S15.87,20,12,20z\"/></g></g></g>");
        builder.AddComponentParameter(2, "Color", (Color?)GetColor());
        builder.AddComponentParameter(3, "Size", (Size?)Size.Small);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<Display.Timer>(5);
            content.AddComponentParameter(6, "Start", _startTime);
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <inheritdoc/>
    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Both events are detached in Dispose; a missed detach keeps this chip reachable and
        // reacting after removal.
        SettingsService.DestinationChanged += OnDestinationChanged;
        SettingsService.ThresholdChanged += OnThresholdChanged;
        // The start is rounded up to a whole second, so the thresholds and the Timer share the
        // same start; for example 10:00:00.300 becomes 10:00:01.
        _startTime = Created.RoundUpToWholeSecond();
        // This runs only at initialization; a later change to Created or Destination does not
        // recompute the start or thresholds.
        SetThresholds();
    }

    /// <inheritdoc/>
    public override void Dispose()
    {
        SettingsService.DestinationChanged -= OnDestinationChanged;
        SettingsService.ThresholdChanged -= OnThresholdChanged;
        // Both scheduled recolors are cancelled so ReRender is not called after disposal.
        ActionScheduler.Cancel(_overdueTaskToken);
        ActionScheduler.Cancel(_warningTaskToken);
        base.Dispose();
    }

    /// <summary>Responds to changes to a specific destination threshold</summary>
    /// <param name="number">The number of the destination that has changed</param>
    private void OnDestinationChanged(int number)
    {
        // A null Destination never matches, so only changes to this chip's own destination apply.
        if (number == Destination)
        {
            SetThresholds();
            ReRenderDebounced();
        }
    }

    /// <summary>Responds to changes to any threshold</summary>
    /// <param name="number">The number of the threshold that has changed</param>
    private void OnThresholdChanged(int number)
    {
        // Any threshold change may affect this destination, so all thresholds are re-read whatever
        // the number.
        SetThresholds();
        ReRenderDebounced();
    }

    /// <summary>Determines the timing thresholds used to color the badge</summary>
    private void SetThresholds()
    {
        // Earlier thresholds and scheduled actions are cleared first, so a destination that no
        // longer has thresholds falls back to the default color with nothing pending.
        _overdueThreshold = null;
        _warningThreshold = null;
        ActionScheduler.Cancel(_overdueTaskToken);
        _overdueTaskToken = null;
        ActionScheduler.Cancel(_warningTaskToken);
        _warningTaskToken = null;
        if (Destination != null)
        {
            Dorroza.Settings.Site.Destination? destination = SettingsService.GetDestination(Destination.Value, false);
            if (destination is not null)
            {
                if (destination.OverdueThreshold.HasValue)
                {
                    _overdueThreshold = SettingsService.GetThreshold(destination.OverdueThreshold.Value, false);
                }

                if (destination.WarningThreshold.HasValue)
                {
                    _warningThreshold = SettingsService.GetThreshold(destination.WarningThreshold.Value, false);
                }
            }
        }

        if (_overdueThreshold is not null)
        {
            // With a start of 10:00:01 and a 15-minute threshold, the chip turns red at 10:15:01.
            DateTimeOffset overdueTime = _startTime.Add(_overdueThreshold.Value);
            // A time already passed is not scheduled, since GetColor already reports it on the
            // next render.
            if (overdueTime >= DateTimeOffset.Now)
            {
                _overdueTaskToken = ActionScheduler.RunAt(overdueTime, ReRender);
            }
        }

        if (_warningThreshold is not null)
        {
            DateTimeOffset warningTime = _startTime.Add(_warningThreshold.Value);
            if (warningTime >= DateTimeOffset.Now)
            {
                _warningTaskToken = ActionScheduler.RunAt(warningTime, ReRender);
            }
        }
    }

    /// <summary>Determines what color the timer should be</summary>
    /// <returns>The color of the chip based on overdue time</returns>
    private Color GetColor()
    {
        // Overdue is tested before warning, so once both are reached the chip is red, whatever
        // order the thresholds are in.
        if (_overdueThreshold is not null && DateTimeOffset.Now >= _startTime.Add(_overdueThreshold.Value))
        {
            return Color.Error;
        }

        if (_warningThreshold is not null && DateTimeOffset.Now >= _startTime.Add(_warningThreshold.Value))
        {
            return Color.Warning;
        }

        // With no thresholds configured, the chip keeps the default color.
        return Color.Default;
    }
}
