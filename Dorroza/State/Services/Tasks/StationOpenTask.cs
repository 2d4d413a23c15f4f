/*
 * Refuses to open a station that live state already shows open, then builds the open command with
 * the station and the request's TransferRerouted flag.
 */
using Dorroza.State.Commands;
using Dorroza.State.Services.Eventing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;
internal class StationOpenTask : Task<OpenStation, StationOpenCommand>
{
    private readonly IState _state;

    public StationOpenTask(OpenStation model, IServiceProvider serviceProvider, ILogger logger) : base(model, serviceProvider, logger)
    {
        _state = serviceProvider.GetRequiredService<IState>();
    }

    protected override void MapModelToCommand()
    {
        Command.Station = Model.Station;
        Command.TransferRerouted = Model.TransferRerouted;
    }

    protected override void Validate()
    {
        base.Validate();

        // Only the open flag is checked here, so any closed station passes this step.
        var station = _state.GetStation(Model.Station);
        if (station.IsOpen)
            throw new StateException("Station is already open.");
    }
}
