using Dorroza.State;

namespace Dorroza.Shell.Stations.Make.Providers;

/// <summary>
/// The backlog of a make station's queue.
/// </summary>
internal interface IMakeQueueBacklogCache : IDisposable
{
    event Action? Changed;
    bool ShouldConsiderItem(IMakeItem makeItem);
    DateTimeOffset? GetNextExpectedReleaseTime();
    ICollection<IMakeItem> GetItems();
}
