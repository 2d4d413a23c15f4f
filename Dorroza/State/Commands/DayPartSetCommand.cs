/*
 * Day-part command whose name is fixed as DayPartSet, with a station list that defaults to empty.
 */
namespace Dorroza.State.Commands;

using System;

public class DayPartSetCommand : ICommand
{
    public int DayPart { get; set; }

    public Guid Id { get; set; }

    string ICommand.Name => "DayPartSet";

    public StationInfo[] Stations { get; set; } = Array.Empty<StationInfo>();
}
