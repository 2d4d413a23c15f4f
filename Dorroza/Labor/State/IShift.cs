namespace Dorroza.Labor.State;

/// <summary>
/// An employee's shift. Declared from its callers: the members they call.
/// </summary>
public interface IShift
{
    Guid Id { get; }
    Guid JobId { get; }
    int GetNextBreakNumber();
}
