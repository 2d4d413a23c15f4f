namespace Dorroza.Printing;

/// <summary>
/// Sends jobs for the Source printer to the Target printer; a null Target means the reroute was
/// removed. Updated decides which of two copies is newer when devices compare their reroutes.
/// </summary>
public class Rerouting
{
    public int Source { get; set; }

    public int? Target { get; set; }

    public DateTimeOffset Updated { get; set; }
}
