/*
 * Moves a SQLite database file and its -shm and -wal companions aside under numbered .bak names,
 * so a fresh file can be created at the original path. The companions go first, each only if
 * present, and the first failed move stops the sequence and makes ArchiveAsync return false.
 * Failures are logged, not thrown.
 */
using Dorroza.IO;
using Microsoft.Extensions.Logging;

namespace Dorroza.Persistence;

internal class DatabaseArchiver : IDatabaseArchiver
{
    private readonly IFileSystem _fileSystem;
    private readonly ILogger _logger;

    public DatabaseArchiver(IFileSystem fileSystem, ILogger<DatabaseArchiver> logger)
    {
        _fileSystem = fileSystem;
        _logger = logger;
    }

    public async Task<bool> ArchiveAsync(string path, CancellationToken cancellationToken)
    {
        // A missing main file counts as failure even when companions exist.
        if (!_fileSystem.FileExists(path))
            return false;

        if (!MoveIfExists(path + "-shm"))
            return false;

        if (!MoveIfExists(path + "-wal"))
            return false;

        if (!Move(path))
            return false;

        return true;
    }

    private bool MoveIfExists(string path)
    {
        if (!_fileSystem.FileExists(path))
            return true;

        return Move(path);
    }

    private bool Move(string path)
    {
        var destination = GetDestination(path);

        try
        {
            _fileSystem.MoveFile(path, destination);
        }
        catch (Exception e)
        {
            _logger.LogError(
                "{Message} moving invalid database file {From} to {To}.",
                e.Message,
                path,
                destination
            );
            return false;
        }

        return true;
    }

    private string GetDestination(string path)
    {
        string destination;
        var i = 0;

        // Tries .bak1, .bak2 and so on until a name is free: with data.db.bak1 taken, data.db
        // moves to data.db.bak2. Each companion picks its own number, so it may differ from the
        // main file's.
        do
        {
            i++;
            destination = path + $".bak{i}";
        } while (_fileSystem.FileExists(destination));

        return destination;
    }
}
