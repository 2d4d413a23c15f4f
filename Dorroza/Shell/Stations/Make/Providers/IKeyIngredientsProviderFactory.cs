namespace Dorroza.Shell.Stations.Make.Providers;

/// <summary>
/// Creates the key ingredients provider of a make station.
/// </summary>
internal interface IKeyIngredientsProviderFactory
{
    KeyIngredientsProvider Create(int station);
}
