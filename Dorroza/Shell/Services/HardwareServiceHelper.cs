using System.Reflection;

namespace Dorroza.Shell.Services;

/// <summary>
/// Loads a hardware plugin's assembly and makes its factories. Declared from its callers: the members they call.
/// </summary>
public static class HardwareServiceHelper<T>
{
    public static Assembly LoadPlugin(string path) => throw new NotImplementedException();
    public static IEnumerable<T>? CreateFactory(Assembly assembly) => throw new NotImplementedException();
}
