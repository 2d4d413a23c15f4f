/*
 * Applies a list of capacity overrides to one station, keyed by schedule. Add creates an override
 * only when none exists for that schedule. Remove deletes one only when it exists. Any other
 * action replaces an existing override with merged values. A null Overrides list changes nothing.
 */
using Dorroza.State.Commands;

namespace Dorroza.State.Handlers;

internal class StationCapacityOverrideCommandHandler : CommandHandler<StationCapacityOverrideCommand>
{
	protected override void HandleCommand(StationCapacityOverrideCommand command, IStateInternal state,
		ICommandContext context)
	{
		// The station is read straight from the state, not checked through a validator.
		IStationInternal station = state.GetStationInternal(command.Station);

		if (command.Overrides is null)
			return;

		foreach (StationCapacityOverrideCommand.Override o in command.Overrides)
			if (o.Action == StationCapacityOverrideCommand.OverrideAction.Add)
			{
				// If one already exists for this schedule, just skip it.
				// This needs to be idempotent because when the device starts up it synchronizes with the server.
				if (station.GetCapacityOverride(o.Schedule) is not null)
					continue;

				// An add must supply Capacity, Start, End and Active; a missing one makes Value
				// throw.
				StationCapacityOverride entity = new(
					o.Schedule,
					o.Capacity!.Value,
					o.Start!.Value,
					o.End!.Value,
					o.Active!.Value
				);

				station.AddCapacityOverride(entity);
			}
			else if (o.Action == StationCapacityOverrideCommand.OverrideAction.Remove)
			{
				// Removing a schedule with no override is a no-op.
				if (station.GetCapacityOverride(o.Schedule) is not null)
					station.RemoveCapacityOverride(o.Schedule);
			}
			else
			{
				// Any action other than Add or Remove merges into an existing override; when none
				// exists, nothing happens.
				IStationCapacityOverride? current = station.GetCapacityOverride(o.Schedule);

				if (current is not null)
				{
					station.RemoveCapacityOverride(o.Schedule);

					// Null fields keep their current values: with a current capacity of 4 and the
					// command giving only Capacity 6, the replacement has capacity 6 and the old
					// start, end and active flag.
					StationCapacityOverride updated = new(
						o.Schedule,
						o.Capacity ?? current.Capacity,
						o.Start ?? current.Start,
						o.End ?? current.End,
						o.Active ?? current.Active
					);

					station.AddCapacityOverride(updated);
				}
			}
	}
}
