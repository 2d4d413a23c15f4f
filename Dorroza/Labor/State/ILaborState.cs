namespace Dorroza.Labor.State;

/// <summary>
/// The employees' shifts and breaks. Declared from its callers: the members they call.
/// </summary>
public interface ILaborState
{
    IEmployee GetEmployee(Guid employeeId);
}
