namespace Dorroza.Application.Monitoring;

/// <summary>
/// Warns when work waits in the thread pool's queue, a sign of starvation.
/// </summary>
internal class ThreadPoolCheck(ILogger<ThreadPoolCheck> logger) : ISystemCheck
{
    internal const long PendingLimit = 100;

    public void Check(TimeSpan period)
    {
        var pending = ThreadPool.PendingWorkItemCount;
        if (pending > PendingLimit)
            logger.LogWarning("Thread pool has {Pending} pending work items on {Threads} threads.", pending, ThreadPool.ThreadCount);
    }
}
