using Dorroza.State;

namespace Dorroza.Shell.Stations.Make.Providers;

/// <summary>
/// The make items in progress at the current station.
/// </summary>
internal interface IMakeItemsInProgressProvider
{
    int Count { get; }
    event Action<IMakeItem>? Added;
    event Action? Updated;
    event Action<IMakeItem>? Recalled;
    event Action<IMakeItem>? Removed;
    List<IMakeItem> GetRecords();
    bool ShouldConsider(IMakeItem item);
}
