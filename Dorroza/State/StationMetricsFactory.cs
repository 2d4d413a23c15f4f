/*
 * Builds a StationMetrics for a station number, seeded with that station's capacity from the
 * state, which it resolves from the service provider on each Create call rather than in the
 * constructor.
 */
using System;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.State
{
    internal class StationMetricsFactory : IStationMetricsFactory
    {
        private readonly IEventDispatcher _eventDispatcher;

        private readonly IServiceProvider _serviceProvider;

        public StationMetricsFactory(IEventDispatcher eventDispatcher, IServiceProvider serviceProvider)
        {
            _eventDispatcher = eventDispatcher;
            _serviceProvider = serviceProvider;
        }

        public IStationMetricsInternal Create(int station)
        {
            var s = _serviceProvider.GetRequiredService<IStateInternal>();
            var stationInfo = s.GetStation(station);

            return new StationMetrics(station, stationInfo.Capacity, _eventDispatcher);
        }
    }
}
