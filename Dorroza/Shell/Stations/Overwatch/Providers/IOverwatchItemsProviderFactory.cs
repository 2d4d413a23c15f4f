namespace Dorroza.Shell.Stations.Overwatch.Providers;

/// <summary>
/// Creates the overwatch items provider of a station.
/// </summary>
internal interface IOverwatchItemsProviderFactory
{
    OverwatchItemsProvider Create(int station);
}
