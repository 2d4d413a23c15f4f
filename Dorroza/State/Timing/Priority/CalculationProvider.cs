/*
 * Assembles an order's calculation tree from times already stored on the order, its items, its
 * components and the make steps of those components, instead of running the calculators. It walks
 * the calculator tree: items come from ItemsCalculator.ItemCalculators, components from each item
 * calculator, and steps from each component calculator. At every level the actual release and
 * start times are used once the entity is released or started, and the expected times otherwise.
 * The finish time is always the expected one. The Select calls are deferred, so child calculations
 * are built when those sequences are enumerated.
 */
using Dorroza.State.Timing.Calculations;
using Dorroza.State.Timing.Calculators;
using Dorroza.State.Timing.Stations;

namespace Dorroza.State.Timing.Priority;

internal class CalculationProvider : ICalculationProvider
{
    public IOrderCalculationInternal GetCalculation(IOrderCalculatorInternal calculator)
    {
        IOrder order = calculator.Order;

        ItemsCalculation itemsCalculation = GetItemsCalculation(calculator);

        // The order-level release, start and finish are the same three values held by the items
        // calculation.
        return new OrderCalculation(
                    itemsCalculation.Release,
                    itemsCalculation.Start,
                    itemsCalculation.Finish,
                    itemsCalculation,
                    order);
    }

    private static ItemsCalculation GetItemsCalculation(IOrderCalculatorInternal orderCalculator)
    {
        IOrder order = orderCalculator.Order;

        IEnumerable<IItemCalculation> itemCalculations = orderCalculator.ItemsCalculator.ItemCalculators.Select(GetItemCalculation);

        // The null-forgiving operator only silences the compiler; if IsReleased is true while
        // ReleasedTime is null, reading .Value throws InvalidOperationException.
        DateTimeOffset releaseTime = order.IsReleased ? order.ReleasedTime!.Value : order.ExpectedReleaseTime;
        DateTimeOffset startTime = order.IsStarted ? order.StartedTime!.Value : order.ExpectedStartTime;

        return new ItemsCalculation(releaseTime, startTime, order.ExpectedFinishTime, itemCalculations);
    }

    private static IItemCalculation GetItemCalculation(IItemCalculator calculator)
    {
        IOrderItem item = calculator.Item;

        IEnumerable<IComponentCalculation> componentCalculations = calculator.ComponentCalculators.Select(GetComponentCalculation);

        // The item's expected times are nullable, so an unreleased or unstarted item without
        // expected values throws on .Value, as does a missing ExpectedFinishTime.
        DateTimeOffset releaseTime = item.IsReleased ? item.ReleasedTime!.Value : item.ExpectedReleaseTime!.Value;
        DateTimeOffset startTime = item.IsStarted ? item.StartedTime!.Value : item.ExpectedStartTime!.Value;

        return new ItemCalculation(releaseTime, startTime, item.ExpectedFinishTime!.Value,
            componentCalculations, item, calculator);
    }

    private static IComponentCalculation GetComponentCalculation(IComponentCalculator calculator)
    {
        IOrderItem component = calculator.Component;

        IEnumerable<IStepCalculation> stepCalculations =
            calculator.StepCalculators.Where(i => i.Step.StationType == StationType.Make).Select(GetStepCalculation);

        DateTimeOffset releaseTime = component.IsReleased ? component.ReleasedTime!.Value : component.ExpectedReleaseTime!.Value;
        DateTimeOffset startTime = component.IsStarted ? component.StartedTime!.Value : component.ExpectedStartTime!.Value;

        return new ComponentCalculation(releaseTime, startTime, component.ExpectedFinishTime!.Value,
            stepCalculations, component, calculator);
    }

    private static IStepCalculation GetStepCalculation(IStepCalculator calculator)
    {
        IOrderItemStep step = calculator.Step;
        // The cast throws InvalidCastException if the station item is not an IMakeItem; the Make
        // filter above is what restricts this method to make steps.
        IMakeItem stationItem = (IMakeItem)step.StationItem;

        DateTimeOffset releaseTime = stationItem.IsReleased ? stationItem.ReleasedTime!.Value : stationItem.ExpectedReleaseTime;
        DateTimeOffset startTime = stationItem.IsStarted ? stationItem.StartedTime!.Value : stationItem.ExpectedStartTime;

        StationReservation reservation = new(releaseTime, startTime, stationItem.ExpectedFinishTime, false, true);

        return new StepCalculation(step, reservation, calculator);
    }
}
