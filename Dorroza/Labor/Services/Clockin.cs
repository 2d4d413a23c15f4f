namespace Dorroza.Labor.Services;

/// <summary>
/// A request to clock an employee in. Declared from its callers: the properties they use.
/// </summary>
public class Clockin
{
    public int DeviceId { get; set; }
    public Guid EmployeeId { get; set; }
    public Guid JobId { get; set; }
    public Guid ShiftId { get; set; }
    public int ShiftNumber { get; set; }
    public DateTimeOffset Time { get; set; }
}
