namespace Dorroza.Threading.Tasks;

/// <summary>
/// The static members of <see cref="Task"/> behind an interface.
/// </summary>
public interface ITaskStatics
{
    Task Delay(int millisecondsDelay, CancellationToken cancellationToken = default);

    Task Run(Action action, CancellationToken cancellationToken = default);

    Task Run(Func<Task> function, CancellationToken cancellationToken = default);
}
