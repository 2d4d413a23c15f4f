/*
 * Applies per-connection SQLite settings whenever EF Core opens a connection asynchronously:
 * write-ahead logging, full synchronous writes, and a five-second wait on locked files before
 * failing.
 */
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace Dorroza.Persistence;

internal class SqlitePragmaInterceptor : DbConnectionInterceptor
{
    public override async Task ConnectionOpenedAsync(
        global::System.Data.Common.DbConnection connection,
        ConnectionEndEventData eventData,
        CancellationToken cancellationToken = default
    )
    {
        // The cast assumes every connection comes from the SQLite provider; another type would
        // throw InvalidCastException.
        var sqliteConnection = (SqliteConnection)connection;

        using (var command = sqliteConnection.CreateCommand())
        {
            command.CommandText = @"
                PRAGMA journal_mode=WAL;
                PRAGMA synchronous=FULL;
                PRAGMA busy_timeout=5000;
            ";

            await command.ExecuteNonQueryAsync(cancellationToken);

            await base.ConnectionOpenedAsync(connection, eventData, cancellationToken);
        }
    }
}
