/*
 * Validates closing a station with a named reroute station. It builds the close command with both
 * stations and the IncludeInProgress flag.
 */
using Dorroza.State.Commands;
using Dorroza.State.Services.Eventing;
using Dorroza.Settings;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;
internal class StationCloseTask : Task<CloseStation, StationCloseCommand>
{
    private readonly ISettingsService _settingsService;
    private readonly IState _state;

    public StationCloseTask(CloseStation model, IServiceProvider serviceProvider, ILogger logger) : base(model, serviceProvider, logger)
    {
        _settingsService = serviceProvider.GetRequiredService<ISettingsService>();
        _state = serviceProvider.GetRequiredService<IState>();
    }

    protected override void MapModelToCommand()
    {
        Command.IncludeInProgress = Model.IncludeInProgress;
        Command.RerouteStation = Model.RerouteStation;
        Command.Station = Model.Station;
    }

    protected override void Validate()
    {
        base.Validate();

        // Checks run in this order: the station must be open, both stations must share a settings
        // Type, and the reroute station must be open. The first failure throws.
        var station = _state.GetStation(Model.Station);
        if (!station.IsOpen)
            throw new StateException("Station is already closed.");

        // Type comes from the stations' settings definitions, while the open state comes from live
        // state.
        var shortStation = _settingsService.GetStation(Model.Station);
        var rerouteShortStation = _settingsService.GetStation(Model.RerouteStation);
        if (shortStation.Type != rerouteShortStation.Type)
            throw new StateException("Station and RerouteStation must be the same type.");

        if (!_state.GetStation(Model.RerouteStation).IsOpen)
            throw new StateException("Cannot reroute to a closed station.");
    }
}
