using Dorroza.Application;

namespace Dorroza.Tests.Persistence;

/// <summary>
/// Application directories under a fresh temporary folder.
/// </summary>
internal sealed class TempDirectories : IApplicationDirectories, IDisposable
{
    private readonly string _root = Directory.CreateTempSubdirectory("dorroza-").FullName;

    public string GetCacheDirectory() => Path.Combine(_root, "cache");
    public string GetDatabase() => Path.Combine(_root, "data");
    public string GetLog() => Path.Combine(_root, "logs");
    public string GetRoot() => _root;
    public string GetUpgrade() => Path.Combine(_root, "upgrade");

    public void Dispose()
    {
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        Directory.Delete(_root, true);
    }
}
