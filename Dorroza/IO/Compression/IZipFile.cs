namespace Dorroza.IO.Compression;

/// <summary>
/// Zip archive operations behind an interface.
/// </summary>
public interface IZipFile
{
    void CreateFromDirectory(string sourceDirectoryName, string destinationArchiveFileName);
    void ExtractToDirectory(string sourceArchiveFileName, string destinationDirectoryName, bool overwriteFiles);
}
