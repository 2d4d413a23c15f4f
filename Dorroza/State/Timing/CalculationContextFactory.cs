/*
 * Builds a calculation context for one pass. Each call truncates the current time to whole seconds
 * and creates a new station timing provider that holds that time, the excluded order ids, the
 * current state and the shared duration calculator, slot locator factory and logger.
 */
using Dorroza.State.Timing.Stations;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Timing;

internal class CalculationContextFactory : ICalculationContextFactory
{
    private readonly IDurationCalculator _durationCalculator;
    private readonly ILogger _logger;
    private readonly IServiceProvider _serviceProvider;
    private readonly ISlotLocatorFactory _slotLocatorFactory;

    public CalculationContextFactory(IDurationCalculator durationCalculator, ISlotLocatorFactory slotLocatorFactory, IServiceProvider serviceProvider, ILogger<StationTiming> logger)
    {
        _durationCalculator = durationCalculator;
        _logger = logger;
        _serviceProvider = serviceProvider;
        _slotLocatorFactory = slotLocatorFactory;
    }

    public ICalculationContext CreateContext(DateTimeOffset currentTime, HashSet<Guid> excludedOrders)
    {
        // IState and the limits provider factory are resolved from the container on each call, not
        // injected through the constructor.
        IState state = _serviceProvider.GetRequiredService<IState>();
        IStationLimitsProviderFactory limitsProviderFactory = _serviceProvider.GetRequiredService<IStationLimitsProviderFactory>();
        // Truncated once so the context and the station provider work from the same whole-second
        // time.
        DateTimeOffset currentTimeTruncated = currentTime.TruncateToSeconds();

        // A fresh provider per call, so no station timing carries over from one context to the
        // next.
        StationTimingProvider stationProvider = new(currentTimeTruncated, excludedOrders, state, _durationCalculator, _slotLocatorFactory, limitsProviderFactory, _logger);

        return new CalculationContext(currentTimeTruncated, stationProvider);
    }
}
