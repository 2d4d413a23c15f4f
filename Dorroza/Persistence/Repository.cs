/*
 * Base repository that owns the lifecycle of one device database: InitializeAsync verifies and
 * migrates it once, EnsureDatabaseDeletedAsync deletes it and clears the initialized flag, and
 * TerminateAsync drops pooled connections. All three take the same one-slot semaphore, so they
 * never overlap and the flag is read and written under it. The database name is derived from the
 * context type name.
 */
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Persistence;

public abstract class Repository<TDbContext> : IDisposable, IRepository
    where TDbContext : DeviceDbContext
{
    private readonly IDbContextFactory<TDbContext> _contextFactory;
    private readonly IServiceProvider _serviceProvider;
    private readonly SemaphoreSlim _upgradingSemaphore;
    private bool _initialized;

    protected Repository(
        IDbContextFactory<TDbContext> contextFactory,
        IServiceProvider serviceProvider
    )
    {
        _contextFactory = contextFactory;
        _serviceProvider = serviceProvider;
        _upgradingSemaphore = new SemaphoreSlim(1, 1);
    }

    public void Dispose()
    {
        _upgradingSemaphore.Dispose();
        GC.SuppressFinalize(this);
    }

    public async Task<bool> EnsureDatabaseDeletedAsync(CancellationToken cancellationToken)
    {
        await _upgradingSemaphore.WaitAsync(cancellationToken);

        try
        {
            using var dbContext = await _contextFactory.CreateDbContextAsync(cancellationToken);

            // Reset before deleting so the next InitializeAsync verifies and migrates again, even
            // if deletion throws.
            _initialized = false;

            return await dbContext.Database.EnsureDeletedAsync(cancellationToken);
        }
        finally
        {
            _upgradingSemaphore.Release();
        }
    }

    public async Task InitializeAsync(CancellationToken cancellationToken)
    {
        await _upgradingSemaphore.WaitAsync(cancellationToken);

        try
        {
            // Repeat calls after a success do nothing until the database is deleted.
            if (_initialized)
                return;

            // Verify the database is not corrupted.
            await _serviceProvider
                .GetRequiredService<IDatabaseVerifier>()
                .VerifyAsync(GetDatabaseName(), cancellationToken);

            // Migration runs after verification, so it sees either the checked file or, after
            // archiving, no file and creates a new one.
            using (var dbContext = await _contextFactory.CreateDbContextAsync(cancellationToken))
                await dbContext.Database.MigrateAsync(cancellationToken);

            _initialized = true;
        }
        finally
        {
            _upgradingSemaphore.Release();
        }
    }

    private static string GetDatabaseName()
    {
        // Assumes the type name ends in DbContext; the last nine characters are cut regardless, so
        // SensorDbContext gives sensor.
        var name = typeof(TDbContext).Name;

        // Strip the DbContext suffix and convert to lower case to match
        // with the database file.
        return name[..^"DbContext".Length].ToLower();
    }

    public async Task TerminateAsync()
    {
        await _upgradingSemaphore.WaitAsync();

        try
        {
            // Clear the connection pool for the device so that another process can delete the
            // database file.
            using var dbContext = _contextFactory.CreateDbContext();

            SqliteConnection.ClearPool((SqliteConnection)dbContext.Database.GetDbConnection());
        }
        finally
        {
            _upgradingSemaphore.Release();
        }
    }
}
