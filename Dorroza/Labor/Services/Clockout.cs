namespace Dorroza.Labor.Services;

/// <summary>
/// A request to clock an employee out. Declared from its callers: the properties they use.
/// </summary>
public class Clockout
{
    public Guid ShiftId { get; set; }
    public DateTimeOffset Time { get; set; }
}
