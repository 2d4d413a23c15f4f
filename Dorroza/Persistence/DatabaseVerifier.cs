/*
 * Checks a named device database before use by opening it directly and folding its write-ahead log
 * into the main file. If that open fails with one of the listed SQLite error codes, the file and
 * its companions are handed to the archiver so a new database can be created. A missing file is
 * left alone, to be created normally later.
 */
using Dorroza.Application;
using Dorroza.IO;
using Dorroza.Logging;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;

namespace Dorroza.Persistence;

internal class DatabaseVerifier : IDatabaseVerifier
{
    private readonly IApplicationDirectories _applicationDirectories;
    private readonly IDatabaseArchiver _archiver;
    private readonly IFileSystem _fileSystem;
    private readonly ILogger _logger;

    public DatabaseVerifier(
        IApplicationDirectories applicationDirectories,
        IFileSystem fileSystem,
        IDatabaseArchiver archiver,
        ILogger<DatabaseVerifier> logger
    )
    {
        _applicationDirectories = applicationDirectories;
        _archiver = archiver;
        _fileSystem = fileSystem;
        _logger = logger;
    }

    public async Task VerifyAsync(string name, CancellationToken cancellationToken)
    {
        var path = DeviceDbContext.GetPath(name, _applicationDirectories);

        if (!_fileSystem.FileExists(path))
            return;

        // A successful checkpoint means the file is usable and nothing else happens.
        if (await CheckpointAsync(path, name, cancellationToken))
            return;

        _logger.LogAndReportCritical(
            "The database file for {DatabaseName} was corrupted and has been archived. "
                + "A new database file will be created.",
            name
        );
        await _archiver.ArchiveAsync(path, cancellationToken);
    }

    private async Task<bool> CheckpointAsync(
        string path,
        string name,
        CancellationToken cancellationToken
    )
    {
        // Pooling=False lets the connection close fully on dispose, leaving no pooled handle on
        // the file before it might be moved.
        var connectionString =
            $"Data Source={path};" + $"Mode=ReadWriteCreate;" + $"Cache=Private;" + $"Pooling=False";

        try
        {
            using var connection = new SqliteConnection(connectionString);

            await connection.OpenAsync(cancellationToken);

            using var command = connection.CreateCommand();

            command.CommandText = "PRAGMA busy_timeout=5000;";
            await command.ExecuteNonQueryAsync(cancellationToken);

            // TRUNCATE copies the log into the database and resets the -wal file to zero bytes.
            command.CommandText = "PRAGMA wal_checkpoint(TRUNCATE);";
            await command.ExecuteNonQueryAsync(cancellationToken);

            return true;
        }
        catch (SqliteException e) when (e.SqliteErrorCode is 11 or 14 or 26)
        {
            _logger.LogWarning(
                "Database file for {DatabaseName} could not be opened: {Message}",
                name,
                e.Message
            );
        }

        return false;
    }
}
