/*
 * Copies a station's capacity, reaction time, released items and type into an update command, with
 * the model's Number as the station and a new Guid as Id. Only attribute validation applies.
 */
using Dorroza.State.Commands;
using Dorroza.State.Services.Eventing;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;
internal class StationUpdateTask : Task<StationInfo, StationUpdateCommand>
{
    public StationUpdateTask(StationInfo station, IServiceProvider serviceProvider, ILogger logger) : base(station, serviceProvider, logger)
    {
    }

    protected override void MapModelToCommand()
    {
        Command.Capacity = Model.Capacity;
        Command.Id = Guid.NewGuid();
        Command.ReactionTime = Model.ReactionTime;
        Command.ReleasedItems = Model.ReleasedItems;
        Command.Station = Model.Number;
        Command.Type = Model.Type;
    }
}
