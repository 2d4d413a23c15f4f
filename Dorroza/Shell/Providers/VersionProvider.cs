/*
 * Reports the version of the assembly containing this code, or null when it has none.
 */
using System.Reflection;

namespace Dorroza.Shell.Providers;

internal class VersionProvider
    :   IVersionProvider
{
    #region Properties

    public Version? Version
        => Assembly.GetExecutingAssembly().GetName().Version;

    #endregion Properties
}
