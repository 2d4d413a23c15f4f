namespace Dorroza.Application;

/// <summary>
/// The directories the application keeps its files in.
/// </summary>
public interface IApplicationDirectories
{
    /// <summary>
    /// Gets the directory for cached and temporary files.
    /// </summary>
    string GetCacheDirectory();

    /// <summary>
    /// Gets the directory for database files.
    /// </summary>
    string GetDatabase();

    /// <summary>
    /// Gets the directory for log files.
    /// </summary>
    string GetLog();

    /// <summary>
    /// Gets the application's root directory, which holds its settings file.
    /// </summary>
    string GetRoot();

    /// <summary>
    /// Gets the directory upgrades are downloaded and unpacked in.
    /// </summary>
    string GetUpgrade();
}
