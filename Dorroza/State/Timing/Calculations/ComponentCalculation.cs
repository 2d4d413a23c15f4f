/*
 * Holds one component's computed release, start and finish with its step calculations, and turns
 * them into an OrderItemTiming. Without a threshold it returns a full timing with every station.
 * With a threshold it compares the computed times to the component's expected times and reports
 * only fields that moved, or station timings that changed. Start and finish are stored as whole
 * seconds after release.
 */
using Dorroza.State.Timing.Calculators;

namespace Dorroza.State.Timing.Calculations;

internal class ComponentCalculation : TimeCalculation, IComponentCalculation
{
    public ComponentCalculation(
        DateTimeOffset release,
        DateTimeOffset start,
        DateTimeOffset finish,
        IEnumerable<IStepCalculation> stepCalculations,
        IOrderItem component,
        IComponentCalculator calculator
    ) : base(release, start, finish)
    {
        Calculator = calculator;
        Component = component;
        // Stations follows step order and keeps duplicates, since it is copied straight from the
        // step calculations.
        Stations = [.. stepCalculations.Select(s => s.Station)];
        StepCalculations = stepCalculations;
    }

    public IComponentCalculator Calculator { get; }
    public IOrderItem Component { get; }
    public int[] Stations { get; }
    public IEnumerable<IStepCalculation> StepCalculations { get; }

    public OrderItemTiming? ToTiming(int? threshold)
    {
        if (!threshold.HasValue)
        {
            // All are new, force return
            var timing = new OrderItemTiming { Id = Component.Id };

            timing.Release = Release;
            timing.Start = (int)(Start - Release).TotalSeconds;
            timing.Finish = (int)(Finish - Release).TotalSeconds;
            timing.Stations = StepCalculations
                .Select(s => s.ToTiming(null))
                .Where(i => i != null)
                .Select(i => i!)
                .ToArray();

            return timing;
        }

        // Release and start count only while the component is not yet released or started; finish
        // is always checked. Each expected time that gets evaluated must have a value, or .Value
        // throws. Example: threshold 30 and a finish 45 seconds later than expected gives a full
        // timing.
        var calculateFullTiming = !Component.IsReleased && Math.Abs((Release - Component.ExpectedReleaseTime)!.Value.TotalSeconds) >= threshold
            || !Component.IsStarted && Math.Abs((Start - Component.ExpectedStartTime)!.Value.TotalSeconds) >= threshold
            || Math.Abs((Finish - Component.ExpectedFinishTime)!.Value.TotalSeconds) >= threshold;

        if (calculateFullTiming)
        {
            // After a large shift, steps are compared against one second rather than the caller's
            // threshold.
            threshold = 1;
        }

        var stationsTiming = StepCalculations
            .Select(s => s.ToTiming(threshold))
            .Where(i => i != null)
            .Select(i => i!)
            .ToArray();

        // Only perform theses calculations if there is a new timing
        if (calculateFullTiming || stationsTiming.Length > 0)
        {
            DateTimeOffset? release = null;
            int? start = null, finish = null;

            if (calculateFullTiming)
            {
                if (!Component.IsReleased && Component.ExpectedReleaseTime != Release)
                {
                    release = Release;
                }

                // Start is compared as an offset from release. Example: expected 10:00/10:05 and
                // computed 10:02/10:07 both give 300 seconds, so start stays null.
                if (!Component.IsStarted && Start - Release != Component.ExpectedStartTime - Component.ExpectedReleaseTime)
                {
                    start = (int)(Start - Release).TotalSeconds;
                }

                // Finish is compared as an offset from release, like start, so a shift that moves
                // release and finish together leaves finish null.
                if (Finish - Release != Component.ExpectedFinishTime - Component.ExpectedReleaseTime)
                {
                    finish = (int)(Finish - Release).TotalSeconds;
                }
            }

            // Even after a large shift this can be false when every offset matches exactly and no
            // station reported, as with threshold 0.
            if (stationsTiming.Length > 0 || release != null || start != null || finish != null)
            {
                var timing = new OrderItemTiming { Id = Component.Id };

                timing.Release = release;
                timing.Start = start;
                timing.Finish = finish;
                timing.Stations = stationsTiming;

                return timing;
            }
        }

        // Null means there is nothing new to report for this component.
        return null;
    }
}
