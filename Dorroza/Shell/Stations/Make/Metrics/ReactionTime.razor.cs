/*
 * Gives a station its reaction time for the metric display from the injected calculator. It takes
 * one reading at the current time and one ten minutes earlier, both with the argument 10. It keeps
 * no state and has nothing to dispose.
 */
using Dorroza.Shell.Extensions;
using Dorroza.State.Timing.Stations;

namespace Dorroza.Shell.Stations.Make.Metrics;

public partial class ReactionTime : ComponentBase
{
    [Inject]
    private IReactionTimeCalculator ReactionTimeCalculator { get; set; }

    [Parameter]
    public int Station { get; set; }

    private TimeSpanMetric.TimeSpanMetricValues GetValues()
    {
        var now = DateTimeOffset.Now;

        return new TimeSpanMetric.TimeSpanMetricValues
        {
            CurrentValue = TimeSpan.FromSeconds(ReactionTimeCalculator.Calculate(Station, now, 10)),
            PriorValue = TimeSpan.FromSeconds(ReactionTimeCalculator.Calculate(Station, now.AddMinutes(-10), 10))
        };
    }
}
