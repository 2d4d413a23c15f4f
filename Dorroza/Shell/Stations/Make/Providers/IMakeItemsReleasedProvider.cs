using Dorroza.State;

namespace Dorroza.Shell.Stations.Make.Providers;

/// <summary>
/// The released make items of the current station.
/// </summary>
internal interface IMakeItemsReleasedProvider
{
    int Count { get; }
    event Action<IMakeItem>? Added;
    event Action<IMakeItem>? Removed;
    event Action? Updated;
    List<IMakeItem> GetRecords();
    bool ShouldConsider(IMakeItem record);
}
