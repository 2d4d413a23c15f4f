/*
 * Schedules one component's production steps. The constructor builds a step calculator for every
 * unfinished non-fulfillment step, in workflow order. Calculate runs those calculators either
 * backward from a requested finish or forward from an earliest release. The first and last step
 * calculations then give the component's release, start and finish. Whenever a step cannot meet
 * the time its neighbour needs, the steps already placed are released and the whole pass restarts
 * at a shifted time. Release and Restore hand each stored step calculation back to the calculator
 * that produced it.
 */
using Dorroza.State.Timing.Calculations;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Timing.Calculators;

internal class ComponentCalculator : IComponentCalculator
{
    /// <summary>
    /// Step calculators in workflow order, filled only by the constructor. Each calculation array
    /// therefore has the same length and order as this list.
    /// </summary>
    private readonly List<IStepCalculator> _calculators = [];
    private readonly IStepCalculatorFactory _calculatorFactory;
    private readonly ICalculationContext _context;
    private readonly ILogger _logger;

    internal ComponentCalculator(
        IOrderItem component,
        IStepCalculatorFactory stepCalculatorFactory,
        ICalculationContext context,
        ILogger logger)
    {
        _calculatorFactory = stepCalculatorFactory;
        Component = component;
        _context = context;
        _logger = logger;
        CreateCalculators();
    }

    public IOrderItem Component { get; }
    public IEnumerable<IStepCalculator> StepCalculators => _calculators;

    public IComponentCalculation Calculate(DateTimeOffset earliestRelease, DateTimeOffset? requestedTime)
    {
        _logger.LogTrace("Calculating component {Component}.", Component.Id);
        var steps = CalculateSteps(earliestRelease, requestedTime);
        var first = steps[0];
        var last = steps[^1];
        return new ComponentCalculation(
             first.Release,
             first.Start,
             last.Finish,
             steps,
             Component,
             this);
    }

    public void Release(IComponentCalculation calculation)
    {
        _logger.LogTrace("Releasing component {Component}.", Component.Id);
        foreach (var stepCalculation in calculation.StepCalculations) {
            stepCalculation.Calculator.Release(stepCalculation);
        }
    }

    public void Restore(IComponentCalculation calculation)
    {
        _logger.LogTrace("Restoring component {Component}.", Component.Id);
        foreach (var stepCalculation in calculation.StepCalculations) {
            stepCalculation.Calculator.Restore(stepCalculation);
        }
    }

    private IStepCalculation[] CalculateSteps(DateTimeOffset earliestRelease, DateTimeOffset? requestedTime)
    {
        // Backward scheduling applies only when a requested time is given and the workflow is not
        // yet released. Every other case is scheduled forward from the earliest release.
        if (requestedTime.HasValue && !IsReleased(Component.Workflow)) {
            return CalculateStepsFromFinish(requestedTime.Value, earliestRelease);
        }

        return CalculateStepsFromRelease(earliestRelease);
    }

    private IStepCalculation[] CalculateStepsFromFinish(DateTimeOffset requestedTime, DateTimeOffset earliestRelease)
    {
        _logger.LogTrace("Calculating steps from finish.");
        var calculations = new IStepCalculation[_calculators.Count];
        var nextTime = requestedTime;
        var releaseSteps = new List<IStepCalculation>();
        for (var i = _calculators.Count - 1; i >= 0; i--) {
            var calculator = _calculators[i];
            var calculation = calculator.CalculateFromFinish(nextTime, earliestRelease);
            // A step before the last must finish by the release of the step after it. If it
            // cannot, the pass restarts from the last step: i is set to Count and the loop then
            // decrements it. The new target is this step's finish plus the totals of the steps
            // already placed. Example: the last step has a total of 300 s and is placed to release
            // at T−300, but the middle step can only finish at T−240, so the last step is retried
            // against T−240+300 = T+60.
            if (i < _calculators.Count - 1 && calculation.Finish > nextTime) {
                i = _calculators.Count;
                nextTime = calculation.Finish;
                calculator.Release(calculation);
                foreach (var stepCalculation in releaseSteps) {
                    stepCalculation.Calculator.Release(stepCalculation);
                    nextTime = nextTime.AddSeconds(stepCalculation.Total);
                }

                // The placed steps are forgotten so the retry rebuilds them; stale entries in
                // calculations are overwritten as the loop walks back down.
                releaseSteps.Clear();
            } else {
                releaseSteps.Add(calculation);
                calculations[i] = calculation;
                // The previous step must finish by this step's release.
                nextTime = calculation.Release;
            }
        }

        return calculations;
    }

    private IStepCalculation[] CalculateStepsFromRelease(DateTimeOffset earliestRelease)
    {
        _logger.LogTrace("Calculating steps from release.");
        var calculations = new IStepCalculation[_calculators.Count];
        var nextTime = earliestRelease;
        var releaseSteps = new List<IStepCalculation>();
        for (var i = 0; i < _calculators.Count; i++) {
            var calculator = _calculators[i];
            var calculation = calculator.CalculateFromRelease(nextTime);
            // Mirror of the backward case: a step after the first must release no later than the
            // previous step's finish. If it cannot, the pass restarts at step 0 (i becomes −1,
            // then 0), starting from that release minus the totals of the steps already placed.
            // Example: the first step has a total of 300 s and runs from R to R+300, but the
            // second can only release at R+360, so the first step is retried from R+360−300 =
            // R+60.
            if (i > 0 && calculation.Release > nextTime) {
                i = -1;
                nextTime = calculation.Release;
                calculator.Release(calculation);
                foreach (var stepCalculation in releaseSteps) {
                    stepCalculation.Calculator.Release(stepCalculation);
                    nextTime = nextTime.AddSeconds(-stepCalculation.Total);
                }

                releaseSteps.Clear();
            } else {
                releaseSteps.Add(calculation);
                calculations[i] = calculation;
                nextTime = calculation.Finish;
            }
        }

        return calculations;
    }

    private void CreateCalculators()
    {
        var stepItems = Component.Workflow.Steps
            .Where(i => i.StationType != StationType.Fulfillment && !IsFinished(i));

        foreach (var stepItem in stepItems) {
            var stepCalculator = _calculatorFactory.CreateCalculator(stepItem, _context, _logger);
            _calculators.Add(stepCalculator);
        }
    }

    /// <summary>
    /// Called only for non-fulfillment steps. A Make step reads the make item's flag, and every
    /// other station type is read as an expo item.
    /// </summary>
    private static bool IsFinished(IOrderItemStep step)
    {
        if (step.StationType == StationType.Make) {
            return ((IMakeItem)step.StationItem).IsFinished;
        }

        return ((IExpoItem)step.StationItem).IsFinished;
    }

    /// <summary>
    /// A first step at a fulfillment station counts as released; otherwise the first production
    /// item's own flag decides.
    /// </summary>
    private static bool IsReleased(IOrderItemWorkflow workflow)
    {
        var firstStep = workflow.Steps[0];
        if (firstStep.StationType == StationType.Fulfillment) {
            return true;
        }

        return ((IProductionItem)firstStep.StationItem).IsReleased;
    }
}
