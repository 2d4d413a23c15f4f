namespace Dorroza.Threading;

/// <summary>
/// Implementation of <see cref="ITimerFactory"/>.
/// </summary>
internal class TimerFactory : ITimerFactory
{
    /// <inheritdoc />
    public ITimer CreateTimer(TimerCallback callback, object? state, int dueTime, int period) =>
        new Timer(callback, state, dueTime, period);
}
