/*
 * Records one step's reserved release, start and finish at a station and reports them as a
 * StationTiming, which is produced for make steps only. As in the order calculation, a null
 * threshold gives the full timing, and a threshold gives only the fields that differ from the make
 * item's expected times.
 */
using Dorroza.State.Timing.Analysis;
using Dorroza.State.Timing.Calculators;
using Dorroza.State.Timing.Stations;
namespace Dorroza.State.Timing.Calculations;

internal class StepCalculation : TimeCalculation, IStepCalculation
{
    private readonly IOrderItemStep _step;

    public StepCalculation(
        IOrderItemStep step,
        StationReservation reservation,
        IStepCalculator calculator
    ) : base(reservation.Release, reservation.Start, reservation.Finish)
    {
        _step = step;
        Calculator = calculator;
        Reservation = reservation;
    }

    public IStepCalculator Calculator { get; }

    public bool IsExpo => _step.StationType == StationType.Expo;

    public StationReservation Reservation { get; }

    public int Station => _step.StationItem.Station;

    public IOrderItemStep Step => _step;

    public StationTiming ToTiming(int? threshold)
    {
        if (_step.StationType != StationType.Make)
        {
            return null;
        }
        if (!threshold.HasValue)
        {
            StationTiming t = new StationTiming
            {
                Station = Station,
                Release = Release,
                Start = (int)(Start - Release).TotalSeconds,
                Finish = (int)(Finish - Release).TotalSeconds
            };
            return t;
        }
        IMakeItem itemStep = (IMakeItem)_step.StationItem;
        // The step is unchanged when release and start are each within threshold seconds or
        // already past, and finish is within threshold; in that case null is returned.
        if ((itemStep.IsReleased || !(Math.Abs((Release - itemStep.ExpectedReleaseTime).TotalSeconds) >= threshold.Value))
            && (itemStep.IsStarted || !(Math.Abs((Start - itemStep.ExpectedStartTime).TotalSeconds) >= threshold.Value))
            && !(Math.Abs((Finish - itemStep.ExpectedFinishTime).TotalSeconds) >= threshold.Value))
        {
            return null;
        }
        DateTimeOffset? newRelease = null;
        int? newStart = null;
        int? newFinish = null;
        // Release is changed only before the item is released. Start and finish go out as offsets
        // from Release, and start is sent only before the item is started.
        if (!itemStep.IsReleased && itemStep.ExpectedReleaseTime != Release)
        {
            newRelease = Release;
        }
        if (!itemStep.IsStarted
            && itemStep.ExpectedStartTime - itemStep.ExpectedReleaseTime != Start - Release)
        {
            newStart = (int)(Start - Release).TotalSeconds;
        }
        if (itemStep.ExpectedFinishTime - itemStep.ExpectedReleaseTime != Finish - Release)
        {
            newFinish = (int)(Finish - Release).TotalSeconds;
        }
        // A step can pass the threshold check yet differ in no reported field, because finish is
        // checked in absolute time but sent as an offset; that case also returns null.
        if (newRelease.HasValue || newStart.HasValue || newFinish.HasValue)
        {
            StationTiming t = new StationTiming
            {
                Station = Station,
                Release = newRelease,
                Start = newStart,
                Finish = newFinish
            };
            return t;
        }
        return null;
    }
}
