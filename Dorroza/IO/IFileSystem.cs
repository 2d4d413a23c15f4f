namespace Dorroza.IO;

/// <summary>
/// File and directory operations behind an interface.
/// </summary>
public interface IFileSystem
{
    void CopyFile(string sourceFileName, string destFileName);
    void CreateDirectory(string path);
    void DeleteDirectory(string path, bool recursive);
    void DeleteFile(string path);
    bool DirectoryExists(string path);
    IEnumerable<string> EnumerateDirectories(string path);
    IEnumerable<string> EnumerateFiles(string path);
    IEnumerable<string> EnumerateFiles(string path, string searchPattern);
    bool FileExists(string path);
    DateTime GetCreationTime(string path);
    long GetFileSize(string path);
    void MoveDirectory(string sourceDirName, string destDirName);
    void MoveFile(string sourceFileName, string destFileName);
}
