/*
 * Exposes the simple name of the assembly that contains the Main type.
 */
using System.Reflection;

namespace Dorroza.Shell.Utilities;

internal static class AssemblyUtility
{
    public static string Name => Assembly.GetAssembly(typeof(Main)).GetName().Name;
}
