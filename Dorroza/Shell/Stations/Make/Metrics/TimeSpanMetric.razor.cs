/*
 * Shows a current and a prior time span with a trend arrow and colours. The values come from a
 * function the caller supplies. Each parameter change, including a new cascaded refresh token,
 * cancels any pending reload and loads the values again. While the current value is non-zero, a
 * reload is scheduled one minute ahead, and that reload re-renders the component and schedules the
 * next one. Dispose cancels whatever reload is still pending.
 */
using Dorroza.Shell.Components;
using MudBlazor;
using Dorroza.Shell.Extensions;

namespace Dorroza.Shell.Stations.Make.Metrics;

public partial class TimeSpanMetric : BaseComponent
{
    private const string TrendIcon =
        "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><polygon points=\"6,6 6,8 14.59,8 5,17.59 6.41,19 16,9.41 16,18 18,18 18,6\"/></g>";

    [Inject]
    private IActionScheduler ActionScheduler { get; set; }

    [CascadingParameter(Name = "MetricsRefreshToken")]
    public long MetricsRefreshToken { get; set; }

    [Parameter]
    public Func<TimeSpanMetricValues> GetValuesFunc { get; set; }

    [Parameter]
    public string Label { get; set; }
    
    private Guid? _token;
    private TimeSpanMetricValues _values = new();

    protected override void OnParametersSet()
    {
        // Cancelling first keeps at most one scheduled reload for each instance.
        ActionScheduler.Cancel(_token);

        LoadData(false);
    }

    public override void Dispose()
    {
        ActionScheduler.Cancel(_token);

        base.Dispose();
    }

    private void LoadData(bool refresh)
    {
        _values = GetValuesFunc();

        // Only scheduled reloads pass true, because the first load already runs inside the
        // parameter cycle, which renders anyway.
        if (refresh)
        {
            ReRenderDebounced();
        }

        // A zero current value stops the minute-by-minute polling until the parameters change
        // again.
        if (_values.CurrentValue != TimeSpan.Zero)
        {
            _token = ActionScheduler.RunAt(DateTimeOffset.Now.AddMinutes(1), () => LoadData(true));
        }
    }

    private string GetIconStyle()
    {
        // The icon is left unrotated when the current value is above the prior one and is rotated
        // 90 degrees otherwise, including when the two are equal.
        return _values.PriorValue < _values.CurrentValue ? "" : "transform: rotate(90deg);";
    }

    private Color GetArrowColor()
    {
        var span = _values.PriorValue.Subtract(_values.CurrentValue);

        // The arrow is hidden when nothing changed or when either value is zero. For example,
        // prior 0s and current 30s give a transparent arrow even though the time rose.
        if (span.TotalSeconds == 0 || _values.CurrentValue == TimeSpan.Zero || _values.PriorValue == TimeSpan.Zero)
        {
            return Color.Transparent;
        }

        return Color.Default;
    }

    private Color GetIndicatorColor()
    {
        var span = _values.PriorValue.Subtract(_values.CurrentValue);

        if (span.TotalSeconds == 0)
        {
            return Color.Transparent;
        }

        // A longer current time counts as worse. For example, prior 40s and current 55s give
        // Error, while prior 55s and current 40s give Success.
        return _values.PriorValue < _values.CurrentValue ? Color.Error : Color.Success;
    }

    private string GetStyle()
    {
        var style = "margin: 0px; padding: 0px; line-height: 1;";

        if (_values.CurrentValue == TimeSpan.Zero)
        {
            style += "opacity: 0.25;";
        }

        return style;
    }

    public class TimeSpanMetricValues
    {
        public TimeSpan CurrentValue { get; set; }

        public TimeSpan PriorValue { get; set; }
    }
}
