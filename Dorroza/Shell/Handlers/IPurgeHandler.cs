namespace Dorroza.Shell.Handlers;

/// <summary>
/// Purges the device's local data.
/// </summary>
internal interface IPurgeHandler
{
    Task PurgeAsync();
}
