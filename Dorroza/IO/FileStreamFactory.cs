namespace Dorroza.IO;

/// <summary>
/// Implementation of <see cref="IFileStreamFactory"/>.
/// </summary>
internal class FileStreamFactory : IFileStreamFactory
{
    public Stream Create(string path, FileMode mode, FileAccess access) => new FileStream(path, mode, access);
}
