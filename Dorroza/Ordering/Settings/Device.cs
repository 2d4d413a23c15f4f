namespace Dorroza.Ordering.Settings;

/// <summary>
/// A device's ordering settings. Declared from its callers: the properties they use.
/// </summary>
public class Device
{
    public Guid DestinationId { get; set; }
    public Guid Id { get; set; }
}
