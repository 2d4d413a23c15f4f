namespace Dorroza.Shell.Providers;

/// <summary>
/// Creates the filters provider of a station's orders.
/// </summary>
internal interface IFiltersProviderFactory
{
    IFiltersProvider Create<T>(int station);
}
