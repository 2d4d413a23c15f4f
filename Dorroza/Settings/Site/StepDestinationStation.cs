/*
 * Pairs a destination integer with a station integer.
 */
namespace Dorroza.Settings.Site;

public class StepDestinationStation
{
    public int Destination { get; set; }

    public int Station { get; set; }
}
