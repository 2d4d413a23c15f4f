namespace Dorroza.Labor.Services;

/// <summary>
/// A request to start an employee's break. Declared from its callers: the properties they use.
/// </summary>
public class StartBreak
{
    public Guid BreakId { get; set; }
    public int BreakNumber { get; set; }
    public Guid ShiftId { get; set; }
    public DateTimeOffset Time { get; set; }
}
