namespace Dorroza.Threading;

/// <summary>
/// Creates <see cref="IBackgrounder"/> instances.
/// </summary>
public interface IBackgrounderFactory
{
    /// <summary>
    /// Creates a backgrounder that runs <paramref name="runAsync"/> once.
    /// </summary>
    IBackgrounder Create(Func<CancellationToken, Task> runAsync, ILogger logger);

    /// <summary>
    /// Creates a backgrounder that runs <paramref name="processAsync"/> in a loop, waiting the
    /// returned number of milliseconds between runs.
    /// </summary>
    IBackgrounder Create(Func<CancellationToken, Task<int>> processAsync, ILogger logger);

    /// <summary>
    /// Creates a looping backgrounder that runs <paramref name="beforeAsync"/> before the first run
    /// and <paramref name="afterAsync"/> after the last.
    /// </summary>
    IBackgrounder Create(
        Func<CancellationToken, Task<int>> processAsync,
        Func<CancellationToken, Task>? beforeAsync,
        Func<Task>? afterAsync = null,
        ILogger logger = null!);
}
