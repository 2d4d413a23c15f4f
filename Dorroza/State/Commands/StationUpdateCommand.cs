/*
 * StationUpdate command setting a station type, with reaction time, released items and capacity
 * left null when not given.
 */
namespace Dorroza.State.Commands;

using System;

public class StationUpdateCommand : StationCommand
{
    public StationType Type { get; set; }

    public int? ReactionTime { get; set; }

    public int? ReleasedItems { get; set; }

    public int? Capacity { get; set; }
}
