namespace Dorroza.IO.Compression;

/// <summary>
/// Implementation of <see cref="IZipFile"/> on <see cref="System.IO.Compression.ZipFile"/>.
/// </summary>
internal class ZipFile : IZipFile
{
    public void CreateFromDirectory(string sourceDirectoryName, string destinationArchiveFileName) =>
        System.IO.Compression.ZipFile.CreateFromDirectory(sourceDirectoryName, destinationArchiveFileName);

    public void ExtractToDirectory(string sourceArchiveFileName, string destinationDirectoryName, bool overwriteFiles) =>
        System.IO.Compression.ZipFile.ExtractToDirectory(sourceArchiveFileName, destinationDirectoryName, overwriteFiles);
}
