namespace Dorroza.Labor.State;

/// <summary>
/// An employee's shifts and breaks. Declared from its callers: the members they call.
/// </summary>
public interface IEmployee
{
    IBreak CurrentBreak { get; }
    IShift? CurrentShift { get; }
    Guid Id { get; }
    bool IsOnBreak { get; }
    int GetNextShiftNumber();
}
