namespace Dorroza.Labor.Services;

/// <summary>
/// A request to end an employee's break. Declared from its callers: the properties they use.
/// </summary>
public class EndBreak
{
    public Guid BreakId { get; set; }
    public Guid ShiftId { get; set; }
    public DateTimeOffset Time { get; set; }
}
