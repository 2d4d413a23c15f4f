/*
 * Calculates one order item by splitting it into components and scheduling each through its own
 * component calculator. The components are the item and its not-yet-completed modifiers at any
 * depth, counted only when they have production time. An analyzer then checks the component
 * calculations together. When it asks for changes, only the named components are released and
 * recalculated with the release and finish it supplies. The loop repeats, with a growing list of
 * earlier analyses, until one analysis needs no recalculation; that final analysis supplies the
 * item's release, start and finish.
 */
using Dorroza.State.Timing.Analysis;
using Dorroza.State.Timing.Calculations;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Timing.Calculators;

internal class ItemCalculator : IItemCalculator
{
    private readonly IComponentCalculationAnalyzer _analyzer;
    private readonly List<IComponentCalculator> _calculators = [];
    private readonly IComponentCalculatorFactory _calculatorFactory;
    private readonly ICalculationContext _context;
    private readonly ILogger _logger;

    internal ItemCalculator(
        IOrderItem item,
        IComponentCalculatorFactory componentCalculatorFactory,
        IComponentCalculationAnalyzer analyzer,
        ICalculationContext context,
        ILogger logger)
    {
        _analyzer = analyzer;
        _calculatorFactory = componentCalculatorFactory;
        _context = context;
        Item = item;
        _logger = logger;
        CreateCalculators();
    }

    public IEnumerable<IComponentCalculator> ComponentCalculators => _calculators;
    public IOrderItem Item { get; }

    public IItemCalculation? Calculate(DateTimeOffset earliestRelease, DateTimeOffset? requestedTime)
    {
        // An item with no component that needs production time has nothing to schedule and yields
        // null.
        if (_calculators.Count == 0) {
            return null;
        }

        IItemCalculation? itemCalculation = null;
        // Working copy of the calculators: the first pass covers every component, and later passes
        // cover only those the analyzer names.
        var calculators = new List<IComponentCalculator>(_calculators);
        var useEarliestRelease = earliestRelease;
        var useRequestedTime = requestedTime;
        var calculations = new HashSet<IComponentCalculation>();
        var previousAnalyses = new List<ComponentAnalyzerResult>();
        var shiftOrders = new Queue<ComponentRecalculation>();
        _logger.LogTrace("Calculating item {Item}.", Item.Id);
        while (itemCalculation == null) {
            foreach (var componentCalculator in calculators) {
                var release = useEarliestRelease;
                DateTimeOffset? time = useRequestedTime;
                // Recalculations are enqueued in the same order as their calculators are added, so
                // each dequeue matches the calculator it belongs to. On the first pass the queue
                // is empty and every component uses the item's times.
                if (shiftOrders.TryDequeue(out var shiftOrder)) {
                    release = shiftOrder.Release;
                    time = shiftOrder.Finish;
                }

                var calculation = componentCalculator.Calculate(release, time);
                if (calculation != null) {
                    calculations.Add(calculation);
                }
            }

            // The analyzer always receives the item's original times, not the shifted ones,
            // together with every earlier analysis.
            var analyzerResult = _analyzer.Analyze(useEarliestRelease, useRequestedTime, calculations,
                previousAnalyses);

            if (analyzerResult.Recalculate) {
                _logger.LogTrace("Recalculating item {Item}.", Item.Id);
                calculators.Clear();
                foreach (var recalculation in analyzerResult.ToRecalculate) {
                    var calculation = recalculation.Calculation;
                    var calculator = calculation.Calculator;
                    calculators.Add(calculator);
                    shiftOrders.Enqueue(recalculation);
                    // The old calculation is released and dropped from the set before
                    // recalculation, so only the new one is analyzed and kept.
                    calculator.Release(calculation);
                    calculations.Remove(calculation);
                }

                previousAnalyses.Add(analyzerResult);
            } else {
                itemCalculation = new ItemCalculation(
                    analyzerResult.Release,
                    analyzerResult.Start,
                    analyzerResult.Finish,
                    calculations,
                    Item,
                    this);
            }
        }

        return itemCalculation;
    }

    public void Release(IItemCalculation calculation)
    {
        _logger.LogTrace("Releasing item {Item}.", Item.Id);
        foreach (var componentCalculation in calculation.ComponentCalculations) {
            componentCalculation.Calculator.Release(componentCalculation);
        }
    }

    public void Restore(IItemCalculation calculation)
    {
        _logger.LogTrace("Restoring item {Item}.", Item.Id);
        foreach (var componentCalculation in calculation.ComponentCalculations) {
            componentCalculation.Calculator.Restore(componentCalculation);
        }
    }

    private void CreateCalculators()
    {
        var components = new List<IOrderItem>();
        IdentifyComponent(Item, components);
        foreach (var component in components) {
            var componentCalculator = _calculatorFactory.CreateCalculator(component, _context, _logger);
            _calculators.Add(componentCalculator);
        }
    }

    private static void IdentifyComponent(IOrderItem item, List<IOrderItem> components)
    {
        // An item is a component when any of its non-fulfillment steps has a positive duration.
        // Its modifiers are checked whether or not the item itself qualified, and a parent is
        // listed before its modifiers.
        if (item.Workflow.Steps.Any(i => i.StationType != StationType.Fulfillment && ((IProductionItem)i.StationItem).Duration > 0)) {
            components.Add(item);
        }

        // A completed modifier is skipped together with all of its own modifiers.
        var modifiers = item.Modifiers.Where(i => !IsCompleted(i.Workflow));
        foreach (var modifier in modifiers) {
            IdentifyComponent(modifier, components);
        }
    }

    private static bool IsCompleted(IOrderItemWorkflow workflow)
    {
        var currentStep = workflow.CurrentStep;
        var steps = workflow.Steps;
        // A workflow is completed only at its last step. A Make or Expo last step must also be
        // finished, while a last step of any other station type counts as completed. Example: with
        // 3 steps and the current step at index 1, the workflow is not completed.
        if (currentStep != steps.Count - 1) {
            return false;
        }

        var lastStep = steps[currentStep];
        if (lastStep.StationType == StationType.Make) {
            return ((IMakeItem)lastStep.StationItem).IsFinished;
        }

        return lastStep.StationType != StationType.Expo || ((IExpoItem)lastStep.StationItem).IsFinished;
    }
}
