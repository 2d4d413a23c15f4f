/*
 * Validates a set of capacity schedule overrides for one station and builds a command with a fresh
 * Id, the station and the overrides unchanged.
 */
using Dorroza.State.Commands;
using Dorroza.State.Services.Eventing;
using Dorroza.Settings;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;
internal class StationCapacityOverrideTask : Task<StationCapacityOverride, StationCapacityOverrideCommand>
{
    private readonly ISettingsService _settingsService;

    public StationCapacityOverrideTask(
        StationCapacityOverride model,
        ISettingsService settingsService,
        IServiceProvider serviceProvider,
        ILogger logger) : base(model, serviceProvider, logger)
    {
        _settingsService = settingsService;
    }

    protected override void MapModelToCommand()
    {
        // Id is a new Guid for each command, not taken from the request.
        Command.Id = Guid.NewGuid();
        Command.Station = Model.Station;
        Command.Overrides = Model.Overrides;
    }

    protected override void Validate()
    {
        base.Validate();

        // Remove actions are skipped, so a remove may name any schedule.
        var invalidScheduleOverrides = Model.Overrides
            .Where(i => i.Action != StationCapacityOverrideCommand.OverrideAction.Remove);
        // Each non-remove override must name a schedule whose Station matches the model's, and the
        // first mismatch throws. For station 4, a non-remove override for a schedule of station 6
        // is refused.
        foreach (var scheduleOverride in invalidScheduleOverrides)
        {
            var capacitySchedule = _settingsService.GetCapacitySchedule(scheduleOverride.Schedule);
            if (capacitySchedule.Station != Model.Station)
                throw new StateException("Capacity schedule must be for the station being overridden.");
        }
    }
}
