using Dorroza.State;

namespace Dorroza.Shell.Stations.Expo.Providers;

/// <summary>
/// The expo orders the current station shows.
/// </summary>
internal interface IExpoOrdersProvider : IDisposable
{
    int Count { get; }
    event Action<IExpoOrder>? Added;
    event Action? Updated;
    event Action<IExpoOrder>? Recalled;
    event Action<IExpoOrder>? Removed;
    List<IExpoOrder> GetRecords();
    bool ShouldConsider(IExpoOrder item);
}
