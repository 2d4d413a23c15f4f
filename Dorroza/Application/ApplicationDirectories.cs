namespace Dorroza.Application;

/// <summary>
/// Directories under the working directory, where the settings file is loaded from; logs go to
/// "logs", as the default logger writes them.
/// </summary>
internal class ApplicationDirectories : IApplicationDirectories
{
    private readonly string _root = Directory.GetCurrentDirectory();

    public string GetCacheDirectory() => Path.Combine(_root, "cache");

    public string GetDatabase() => Path.Combine(_root, "data");

    public string GetLog() => Path.Combine(_root, "logs");

    public string GetRoot() => _root;

    public string GetUpgrade() => Path.Combine(_root, "upgrade");
}
