namespace Dorroza.IO;

/// <summary>
/// Opens file streams.
/// </summary>
public interface IFileStreamFactory
{
    Stream Create(string path, FileMode mode, FileAccess access);
}
