namespace Dorroza.Threading;

/// <summary>
/// Implementation of <see cref="IBackgrounderFactory"/>.
/// </summary>
internal class BackgrounderFactory(IWaitHandleExtensions waitHandleExtensions) : IBackgrounderFactory
{
    /// <inheritdoc />
    public IBackgrounder Create(Func<CancellationToken, Task> runAsync, ILogger logger) =>
        new Backgrounder(runAsync, waitHandleExtensions, logger);

    /// <inheritdoc />
    public IBackgrounder Create(Func<CancellationToken, Task<int>> processAsync, ILogger logger) =>
        new Backgrounder(processAsync, waitHandleExtensions, logger);

    /// <inheritdoc />
    public IBackgrounder Create(
        Func<CancellationToken, Task<int>> processAsync,
        Func<CancellationToken, Task>? beforeAsync,
        Func<Task>? afterAsync = null,
        ILogger logger = null!) =>
        new Backgrounder(processAsync, beforeAsync, afterAsync, waitHandleExtensions, logger);
}
