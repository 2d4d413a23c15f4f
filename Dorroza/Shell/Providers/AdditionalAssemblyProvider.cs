using System.Reflection;
using Dorroza.Application;

namespace Dorroza.Shell.Providers;

/// <summary>
/// Hands the router the assembly that holds the shell's pages.
/// </summary>
internal class AdditionalAssemblyProvider : IAdditionalAssemblyProvider
{
    public IEnumerable<Assembly> Assemblies => [typeof(Main).Assembly];
}
