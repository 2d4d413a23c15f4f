/*
 * Contract for moving a database file and its companions out of the way.
 */
namespace Dorroza.Persistence;

internal interface IDatabaseArchiver
{
    Task<bool> ArchiveAsync(string path, CancellationToken cancellationToken);
}
