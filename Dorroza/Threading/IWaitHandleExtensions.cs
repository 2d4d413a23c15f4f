namespace Dorroza.Threading;

/// <summary>
/// Waits on wait handles without blocking a thread.
/// </summary>
public interface IWaitHandleExtensions
{
    /// <summary>
    /// Completes with the index of the first handle signaled, or <see cref="WaitHandle.WaitTimeout"/>
    /// when none is signaled within <paramref name="timeoutMilliseconds"/> (-1 waits forever).
    /// </summary>
    Task<int> WaitAnyAsync(WaitHandle[] waitHandles, int timeoutMilliseconds);
}
