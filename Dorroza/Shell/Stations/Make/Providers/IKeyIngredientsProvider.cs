using Dorroza.State;

namespace Dorroza.Shell.Stations.Make.Providers;

/// <summary>
/// Counts of the key ingredients a make station's items need.
/// </summary>
internal interface IKeyIngredientsProvider : IDisposable
{
    event Action? Changed;
    bool ShouldConsiderItem(IMakeItem makeItem);
    Dictionary<int, KeyIngredientsProvider.KeyIngredientCount> GetCounts();
}
