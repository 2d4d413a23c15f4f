/*
 * Builds the root component's list of extra assemblies from every injected provider, and uses the
 * entry assembly when no provider is registered.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Application;

public partial class Root : ComponentBase
{
    private readonly List<Assembly> _additionalAssemblies = [];

    [Inject]
    private IEnumerable<IAdditionalAssemblyProvider> AdditionalAssemblyProviders { get; set; } = null!;

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // A registered provider with an empty Assemblies list still skips the entry-assembly
        // fallback, leaving the list empty.
        if (AdditionalAssemblyProviders.Any())
        {
            foreach (var source in AdditionalAssemblyProviders)
            {
                _additionalAssemblies.AddRange(source.Assemblies);
            }
        }
        else
        {
            _additionalAssemblies.Add(Assembly.GetEntryAssembly()!);
        }
    }
}
