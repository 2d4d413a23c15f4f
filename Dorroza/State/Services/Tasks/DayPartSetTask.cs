/*
 * Builds a day-part command that carries a snapshot of stations: each one's configured capacity,
 * the capacity overrides currently calculated from its schedules, and the reroute station held in
 * live state. MapModelToCommand groups the capacity schedules by station once. It then builds one
 * StationInfo per typed station, calling GetCapacityOverrides with that lookup and
 * GetRerouteStation against the state. The command gets a fresh identifier each time it is mapped.
 */
using System;
using System.Linq;
using Dorroza.State.Commands;
using Dorroza.State.Services.Monitoring.CapacitySchedules;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;

/// <summary>
/// Represents a task that handles set of the current daypart.
/// </summary>
internal class DayPartSetTask : Task<DayPartSet, DayPartSetCommand>
{
    /// <summary>
    /// Turns one station's capacity schedules into the override entries that are current.
    /// </summary>
    private readonly ICapacityOverrideCalculator _capacityOverrideCalculator;
    private readonly ISettingsService _settingsService;
    private readonly IState _state;

    public DayPartSetTask(DayPartSet model, ISettingsService settingsService, IState state, ICapacityOverrideCalculator capacityOverrideCalculator, IServiceProvider serviceProvider, ILogger logger) : base(model, serviceProvider, logger)
    {
        _capacityOverrideCalculator = capacityOverrideCalculator;
        _settingsService = settingsService;
        _state = state;
    }

    protected override void MapModelToCommand()
    {
        Command.DayPart = Model.DayPart;
        // A new Guid is drawn on every mapping, so mapping the same model twice yields two
        // different command ids.
        Command.Id = Guid.NewGuid();

        // Grouping once into a dictionary keyed by station number lets each station look up its
        // schedules without rescanning the whole list. A station with no schedules has no key.
        var schedulesByStation = _settingsService.GetCapacitySchedules()
                                                 .GroupBy(i => i.Station)
                                                 .ToDictionary(i => i.Key, i => i.AsEnumerable());

        // Stations with no type set are left out of the snapshot entirely.
        Command.Stations = _settingsService.GetStations()
                                           .Where(i => i.Type != default(StationType))
                                           .Select(i => new StationInfo
                                                        {
                                                            Capacity = _settingsService.GetCapacityValue(i.Capacity),
                                                            CapacityOverrides = GetCapacityOverrides(i.Number, schedulesByStation),
                                                            Number = i.Number,
                                                            ReactionTime = i.ReactionTime,
                                                            ReleasedItems = i.ReleasedItems,
                                                            RerouteStation = GetRerouteStation(i.Number),
                                                            Type = i.Type
                                                        })
                                           .ToArray();
    }

    /// <summary>
    /// Returns null, not an empty list, both when the station has no schedules and when the
    /// calculator yields nothing, so a null CapacityOverrides means no overrides. Example: station
    /// 4 whose calculation returns two entries gets a two-element list, copied field by field in
    /// the calculator's order.
    /// </summary>
    private System.Collections.Generic.List<StationInfo.CapacityOverride>? GetCapacityOverrides(int station, System.Collections.Generic.Dictionary<int, System.Collections.Generic.IEnumerable<CapacitySchedule>> schedulesByStation)
    {
        if (!schedulesByStation.TryGetValue(station, out var schedules))
        {
            return null;
        }

        var calculated = _capacityOverrideCalculator.CalculateCurrent(schedules);

        if (calculated.Count == 0)
        {
            return null;
        }

        var result = new System.Collections.Generic.List<StationInfo.CapacityOverride>();

        foreach (var item in calculated)
        {
            var capacityOverride = new StationInfo.CapacityOverride
            {
                Schedule = item.CapacitySchedule,
                Active = item.Active,
                Start = item.Start,
                End = item.End,
                Capacity = item.Capacity
            };

            result.Add(capacityOverride);
        }

        return result;
    }

    /// <summary>
    /// The reroute comes from live state, not from settings. It is null when state has no station
    /// with that number, or when that station's RerouteStation is null.
    /// </summary>
    private int? GetRerouteStation(int stationNumber)
    {
        var station = _state.GetStation(stationNumber);
        return station?.RerouteStation;
    }
}
