namespace Dorroza.Threading.Tasks;

/// <summary>
/// Implementation of <see cref="ITaskStatics"/>.
/// </summary>
internal class TaskStatics : ITaskStatics
{
    /// <inheritdoc />
    public Task Delay(int millisecondsDelay, CancellationToken cancellationToken = default) =>
        Task.Delay(millisecondsDelay, cancellationToken);

    /// <inheritdoc />
    public Task Run(Action action, CancellationToken cancellationToken = default) =>
        Task.Run(action, cancellationToken);

    /// <inheritdoc />
    public Task Run(Func<Task> function, CancellationToken cancellationToken = default) =>
        Task.Run(function, cancellationToken);
}
