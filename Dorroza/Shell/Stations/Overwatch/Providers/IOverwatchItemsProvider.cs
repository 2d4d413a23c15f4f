using Dorroza.State;

namespace Dorroza.Shell.Stations.Overwatch.Providers;

/// <summary>
/// The make items of a station that the overwatch shows.
/// </summary>
internal interface IOverwatchItemsProvider : IDisposable
{
    event Action? Changed;
    bool ShouldConsiderItem(IMakeItem makeItem);
    void PopulateItems(bool showBacklog, bool showReleased, bool showInProgress, List<OverwatchItemsProvider.OverwatchItem> items);
}
