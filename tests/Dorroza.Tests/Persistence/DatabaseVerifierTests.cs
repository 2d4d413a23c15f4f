using Dorroza.Application;
using Dorroza.Persistence;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.Persistence;

public class DatabaseVerifierTests
{
    private static IDatabaseVerifier CreateVerifier(TempDirectories directories) =>
        new ServiceCollection()
            .AddLogging()
            .AddSharedServices()
            .AddDatabase()
            .AddSingleton<IApplicationDirectories>(directories)
            .BuildServiceProvider()
            .GetRequiredService<IDatabaseVerifier>();

    private static string CreateDatabase(TempDirectories directories, string name)
    {
        Directory.CreateDirectory(directories.GetDatabase());
        var path = Path.Combine(directories.GetDatabase(), name + ".db");

        using (var connection = new SqliteConnection($"Data Source={path};Pooling=False"))
        {
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = "PRAGMA journal_mode=WAL; CREATE TABLE t (x INTEGER);";
            command.ExecuteNonQuery();
        }

        return path;
    }

    [Fact]
    public async Task A_database_that_cannot_be_opened_is_archived()
    {
        using var directories = new TempDirectories();
        var path = CreateDatabase(directories, "sample");
        // A write-ahead log that is no file makes the database impossible to open.
        Directory.CreateDirectory(path + "-wal");

        await CreateVerifier(directories).VerifyAsync("sample", CancellationToken.None);

        Assert.False(File.Exists(path));
        Assert.True(File.Exists(path + ".bak1"));
    }

    [Fact]
    public async Task A_file_that_is_no_database_is_archived()
    {
        using var directories = new TempDirectories();
        Directory.CreateDirectory(directories.GetDatabase());
        var path = Path.Combine(directories.GetDatabase(), "sample.db");
        File.WriteAllText(path, new string('x', 4096));

        await CreateVerifier(directories).VerifyAsync("sample", CancellationToken.None);

        Assert.False(File.Exists(path));
        Assert.True(File.Exists(path + ".bak1"));
    }

    [Fact]
    public async Task A_healthy_database_stays()
    {
        using var directories = new TempDirectories();
        var path = CreateDatabase(directories, "sample");

        await CreateVerifier(directories).VerifyAsync("sample", CancellationToken.None);

        Assert.True(File.Exists(path));
        Assert.False(File.Exists(path + ".bak1"));
    }
}
