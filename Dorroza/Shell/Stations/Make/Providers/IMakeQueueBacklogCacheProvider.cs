namespace Dorroza.Shell.Stations.Make.Providers;

/// <summary>
/// The backlog cache of each make station.
/// </summary>
internal interface IMakeQueueBacklogCacheProvider : IDisposable
{
    IMakeQueueBacklogCache Get(int station);
}
