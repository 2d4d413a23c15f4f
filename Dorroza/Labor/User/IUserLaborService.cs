using Dorroza.Labor.State;

namespace Dorroza.Labor.User;

/// <summary>
/// Finds the user's shift. Declared from its callers: the members they call.
/// </summary>
public interface IUserLaborService
{
    Task<IShift?> GetShiftAsync(IEmployee employee);
}
