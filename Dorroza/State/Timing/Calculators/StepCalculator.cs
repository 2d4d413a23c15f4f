/*
 * Books one production step on its station. Each call looks up the station's timing through the
 * context, using make or non-make timing. It then reserves backward from a finish or forward from
 * a release, and wraps the reservation in a StepCalculation that points back to this calculator.
 * Release and Restore pass the stored reservation back to the same station timing.
 */
using Dorroza.State.Timing.Calculations;
using Dorroza.State.Timing.Stations;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Timing.Calculators;

internal class StepCalculator : IStepCalculator
{
    private readonly ICalculationContext _context;
    private readonly bool _isMake;
    private readonly ILogger _logger;

    public IOrderItemStep Step { get; }

    public StepCalculator(IOrderItemStep step, ICalculationContext context, ILogger logger)
    {
        _context = context;
        // The make flag is fixed at construction; later changes to the step's station type are not
        // seen.
        _isMake = step.StationType == StationType.Make;
        _logger = logger;
        Step = step;
    }

    public IStepCalculation CalculateFromFinish(DateTimeOffset finish, DateTimeOffset earliestRelease)
    {
        _logger.LogTrace("Calculating step for Station {Station} from finish.", Step.StationItem.Station);

        var stationTiming = GetStationTiming();
        // StationItem must be an IProductionItem, or the cast throws InvalidCastException.
        var item = (IProductionItem)Step.StationItem;
        // Both the target finish and the earliest release are passed on to the station timing.
        var reservation = stationTiming.ReserveFromFinish(item, finish, earliestRelease);
        var calculation = new StepCalculation(Step, reservation, this);

        return calculation;
    }

    public IStepCalculation CalculateFromRelease(DateTimeOffset earliestRelease)
    {
        _logger.LogTrace("Calculating step for Station {Station} from release.", Step.StationItem.Station);

        var stationTiming = GetStationTiming();
        var item = (IProductionItem)Step.StationItem;
        var reservation = stationTiming.ReserveFromRelease(item, earliestRelease);
        var calculation = new StepCalculation(Step, reservation, this);

        return calculation;
    }

    public void Release(IStepCalculation calculation)
    {
        _logger.LogTrace("Releasing step for Station {Station}.", Step.StationItem.Station);

        var stationTiming = GetStationTiming();
        var item = (IProductionItem)Step.StationItem;

        // The same station and item used for the reservation are looked up again, so the
        // calculation must come from this step.
        stationTiming.Release(item, calculation.Reservation);
    }

    public void Restore(IStepCalculation calculation)
    {
        _logger.LogTrace("Restoring step for Station {Station}.", Step.StationItem.Station);

        var stationTiming = GetStationTiming();
        var item = (IProductionItem)Step.StationItem;

        stationTiming.Restore(item, calculation.Reservation);
    }

    private IStationTiming GetStationTiming()
    {
        // The provider must return timing for this station; null is not checked here and fails
        // when first used.
        return _context.StationProvider.GetTiming(Step.StationItem.Station, _isMake)!;
    }
}
