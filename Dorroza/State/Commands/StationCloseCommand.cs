/*
 * StationClose command with a reroute station number and an IncludeInProgress flag.
 */
namespace Dorroza.State.Commands;


public class StationCloseCommand : StationCommand
{
    public int RerouteStation { get; set; }

    public bool IncludeInProgress { get; set; }
}
