using System.Reflection;

namespace Dorroza.Application;

/// <summary>
/// Supplies assemblies whose routable components the root router should find.
/// </summary>
public interface IAdditionalAssemblyProvider
{
    IEnumerable<Assembly> Assemblies { get; }
}
