/*
 * Compares a station's stored overrides with freshly calculated ones, matched by schedule number,
 * and builds the command entries. New ones become Add, and changed ones become Update carrying
 * only the differing fields. Stored ones absent from the calculation become Remove. Unchanged
 * pairs produce nothing.
 */
using Dorroza.State.Commands;

namespace Dorroza.State.Services.Monitoring.CapacitySchedules;

internal class CapacityOverrideReconciler : ICapacityOverrideReconciler
{
    public List<StationCapacityOverrideCommand.Override> Reconcile(IStation station, List<CalculatedCapacityOverride> calculatedOverrides)
    {
        if (station.CapacityOverrides.Count == 0 && calculatedOverrides.Count == 0)
        {
            return [];
        }

        List<StationCapacityOverrideCommand.Override> overrides = [];
        // ToDictionary throws if two stored overrides share a schedule number.
        var existing = station.CapacityOverrides.ToDictionary(i => i.CapacitySchedule);
        foreach (var calculated in calculatedOverrides)
        {
            // Remove both fetches and consumes the match, so only stale stored overrides are left
            // after this loop.
            if (existing.Remove(calculated.CapacitySchedule, out var exists))
            {
                var o = EvaluateExisting(calculated, exists);
                if (o != null)
                {
                    overrides.Add(o);
                }
            }
            else
            {
                var o = new StationCapacityOverrideCommand.Override
                {
                    Action = StationCapacityOverrideCommand.OverrideAction.Add,
                    Schedule = calculated.CapacitySchedule,
                    Active = calculated.Active,
                    Start = calculated.Start,
                    End = calculated.End,
                    Capacity = calculated.Capacity
                };
                overrides.Add(o);
            }
        }

        // Whatever was not matched is no longer calculated and is removed by schedule number
        // alone.
        foreach (var key in existing.Keys)
        {
            var o = new StationCapacityOverrideCommand.Override
            {
                Action = StationCapacityOverrideCommand.OverrideAction.Remove,
                Schedule = key
            };
            overrides.Add(o);
        }

        return overrides;
    }

    private static StationCapacityOverrideCommand.Override? EvaluateExisting(CalculatedCapacityOverride calculated, IStationCapacityOverride existing)
    {
        // A null field means unchanged; if only capacity goes from 10 to 12, the Update carries
        // Capacity 12 and nulls elsewhere.
        bool? active = null;
        DateTimeOffset? start = null;
        DateTimeOffset? end = null;
        int? capacity = null;
        if (calculated.Active != existing.Active)
        {
            active = calculated.Active;
        }

        // capacity can change while an override is running.
        if (calculated.Capacity != existing.Capacity)
        {
            capacity = calculated.Capacity;
        }

        if (calculated.Start != existing.Start)
        {
            start = calculated.Start;
        }
        if (calculated.End != existing.End)
        {
            end = calculated.End;
        }

        if (active.HasValue || start.HasValue || end.HasValue || capacity.HasValue)
        {
            var o = new StationCapacityOverrideCommand.Override
            {
                Action = StationCapacityOverrideCommand.OverrideAction.Update,
                Schedule = calculated.CapacitySchedule,
                Active = active,
                Start = start,
                End = end,
                Capacity = capacity
            };
            return o;
        }
        // Identical pairs yield no command.
        return null;
    }
}
