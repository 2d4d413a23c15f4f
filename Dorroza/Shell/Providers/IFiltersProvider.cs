namespace Dorroza.Shell.Providers;

/// <summary>
/// Counts of a station's orders for each filter.
/// </summary>
internal interface IFiltersProvider : IDisposable
{
    event Action? Changed;
    FiltersCounts Get(bool inProgressOnly);
}
