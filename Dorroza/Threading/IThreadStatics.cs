namespace Dorroza.Threading;

/// <summary>
/// The static members of <see cref="Thread"/> behind an interface.
/// </summary>
public interface IThreadStatics
{
    void Sleep(int millisecondsTimeout);
}
