namespace Dorroza.Threading;

/// <summary>
/// Implementation of <see cref="IWaitHandleExtensions"/> on the thread pool's registered waits.
/// </summary>
internal class WaitHandleExtensions : IWaitHandleExtensions
{
    /// <inheritdoc />
    public async Task<int> WaitAnyAsync(WaitHandle[] waitHandles, int timeoutMilliseconds)
    {
        var completion = new TaskCompletionSource<int>(TaskCreationOptions.RunContinuationsAsynchronously);
        var registrations = new List<RegisteredWaitHandle>(waitHandles.Length);

        try
        {
            for (var i = 0; i < waitHandles.Length; i++)
            {
                var index = i;
                registrations.Add(ThreadPool.RegisterWaitForSingleObject(
                    waitHandles[i],
                    (_, timedOut) => completion.TrySetResult(timedOut ? WaitHandle.WaitTimeout : index),
                    null,
                    timeoutMilliseconds,
                    true));
            }

            return await completion.Task;
        }
        finally
        {
            foreach (var registration in registrations)
                registration.Unregister(null);
        }
    }
}
