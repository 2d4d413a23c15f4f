/*
 * Registers the order timing services in dependency injection, all as singletons. The set covers
 * the change identifier, station timing helpers, the calculator factory chain for orders, items,
 * components and steps, overflow alignment and identification, the calculated order factory,
 * prioritization services and reaction time calculation.
 */
using Dorroza.State.Timing.Analysis.Overflow;
using Dorroza.State.Timing.Calculators;
using Dorroza.State.Timing.Priority;
using Dorroza.State.Timing.Priority.Scenarios;
using Dorroza.State.Timing.Priority.Strategies;
using Dorroza.State.Timing.Recalculation;
using Dorroza.State.Timing.Stations;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.State.Timing;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddOrderTiming(this IServiceCollection services)
    {
        // Being singletons, services such as CalculationContextFactory resolve state-bound
        // dependencies per call through IServiceProvider.
        services.AddSingleton<IOrderTimingChangeIdentifier, OrderTimingChangeIdentifier>()

                .AddSingleton<ISlotLocatorFactory, SlotLocatorFactory>()
                .AddSingleton<ICalculationContextFactory, CalculationContextFactory>()
                .AddSingleton<IDurationCalculator, DurationCalculator>()
                .AddSingleton<IStationLimitsProviderFactory, StationLimitsProviderFactory>()

                .AddSingleton(i => i.GetRequiredService<IOrderCalculatorFactoryInternal>() as IOrderCalculatorFactory)
                .AddSingleton<IOrderCalculatorFactoryInternal, OrderCalculatorFactory>()
                .AddSingleton<IItemsCalculatorFactory, ItemsCalculatorFactory>()
                .AddSingleton<IItemCalculatorFactory, ItemCalculatorFactory>()
                .AddSingleton<IComponentCalculatorFactory, ComponentCalculatorFactory>()
                .AddSingleton<IStepCalculatorFactory, StepCalculatorFactory>()

                .AddSingleton<IItemOverflowAligner, ItemOverflowAligner>()
                .AddSingleton<IItemOverflowIdentifier, ItemOverflowIdentifier>()
                .AddSingleton<IComponentOverflowAligner, ComponentOverflowAligner>()
                .AddSingleton<IComponentOverflowIdentifier, ComponentOverflowIdentifier>()

                .AddSingleton<ICalculatedOrderFactory, CalculatedOrderFactory>()

                .AddSingleton<IOrderListFactory, OrderListFactory>()
                .AddSingleton<IPriorityService, PriorityService>()
                .AddSingleton<IPriorityStrategyFactory, PriorityStrategyFactory>()
                .AddSingleton<IScenarioFactory, ScenarioFactory>()
                .AddSingleton<ISlackCalculator, SlackCalculator>()
                .AddSingleton<IRankCalculator, RankCalculator>()

                .AddSingleton<IRankAdjustor, RankAdjustor>()
                .AddSingleton<IOrderRecalculatorFactory, OrderRecalculatorFactory>()
                .AddSingleton<IOrderPrioritizer, OrderPrioritizer>()

                .AddSingleton<IReactionTimeCalculator, ReactionTimeCalculator>()


                ;

        return services;
    }
}
