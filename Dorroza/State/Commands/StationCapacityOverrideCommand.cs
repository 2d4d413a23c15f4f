/*
 * Station command carrying a list of capacity schedule overrides, each tagged to add, remove or
 * update a schedule. Each override's start, end, capacity and active fields stay null when not
 * supplied.
 */
namespace Dorroza.State.Commands;

using System;
using System.Collections.Generic;

public class StationCapacityOverrideCommand : StationCommand
{
    public List<Override> Overrides { get; set; } = null!;

    public enum OverrideAction
    {
        Add,
        Remove,
        Update,
    }

    public class Override
    {
        public OverrideAction Action { get; set; }

        public int Schedule { get; set; }

        public DateTimeOffset? Start { get; set; }

        public DateTimeOffset? End { get; set; }

        public int? Capacity { get; set; }

        public bool? Active { get; set; }
    }
}
