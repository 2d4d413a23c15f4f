namespace Dorroza.Threading;

/// <summary>
/// Creates timers.
/// </summary>
public interface ITimerFactory
{
    /// <summary>
    /// Creates a timer that calls <paramref name="callback"/> after <paramref name="dueTime"/>, then
    /// every <paramref name="period"/> milliseconds.
    /// </summary>
    ITimer CreateTimer(TimerCallback callback, object? state, int dueTime, int period);
}
