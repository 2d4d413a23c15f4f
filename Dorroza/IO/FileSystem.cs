namespace Dorroza.IO;

/// <summary>
/// Implementation of <see cref="IFileSystem"/> on <see cref="File"/> and <see cref="Directory"/>.
/// </summary>
internal class FileSystem : IFileSystem
{
    public void CopyFile(string sourceFileName, string destFileName) => File.Copy(sourceFileName, destFileName);
    public void CreateDirectory(string path) => Directory.CreateDirectory(path);
    public void DeleteDirectory(string path, bool recursive) => Directory.Delete(path, recursive);
    public void DeleteFile(string path) => File.Delete(path);
    public bool DirectoryExists(string path) => Directory.Exists(path);
    public IEnumerable<string> EnumerateDirectories(string path) => Directory.EnumerateDirectories(path);
    public IEnumerable<string> EnumerateFiles(string path) => Directory.EnumerateFiles(path);
    public IEnumerable<string> EnumerateFiles(string path, string searchPattern) => Directory.EnumerateFiles(path, searchPattern);
    public bool FileExists(string path) => File.Exists(path);
    public DateTime GetCreationTime(string path) => File.GetCreationTime(path);
    public long GetFileSize(string path) => new FileInfo(path).Length;
    public void MoveDirectory(string sourceDirName, string destDirName) => Directory.Move(sourceDirName, destDirName);
    public void MoveFile(string sourceFileName, string destFileName) => File.Move(sourceFileName, destFileName);
}
