using Dorroza.Logging;
using Microsoft.Extensions.Logging;

namespace Dorroza.Threading;

/// <summary>
/// Implementation of <see cref="IBackgrounder"/>.
/// </summary>
/// <remarks>
/// Use <see cref="IBackgrounder"/> to reference an instance of this class.
/// </remarks>
internal class Backgrounder : IBackgrounder
{
    /// <summary>
    /// Set only on the background flow, so that Stop called from inside the work does not wait on
    /// the task it is running in.
    /// </summary>
    private readonly AsyncLocal<bool> _isBackgroundExecution = new();
    private readonly Func<Task>? _afterAsync;
    private readonly Func<CancellationToken, Task>? _beforeAsync;
    private readonly ILogger _logger;
    private readonly Func<CancellationToken, Task<int>>? _processAsync;
    private readonly Func<CancellationToken, Task>? _runAsync;
    private readonly IWaitHandleExtensions _waitHandleExtensions;
    private CancellationTokenSource? _canceler;
    private bool _isRunning;
    private Task? _task;
    private AutoResetEvent? _wakeEvent = new(false);

    /// <summary>
    /// Creates an instance of <see cref="Backgrounder"/> that processes a single method in the background from a delegate method.
    /// This constructor exists only for testing purposes.
    /// </summary>
    internal Backgrounder(
        Func<CancellationToken, Task> runAsync,
        IWaitHandleExtensions waitHandleExtensions,
        ILogger logger)
    {
        _logger = logger;
        _runAsync = runAsync;
        _waitHandleExtensions = waitHandleExtensions;
    }

    /// <summary>
    /// Creates an instance of <see cref="Backgrounder"/> that runs a single method in the background from a delegate method.
    /// This constructor exists only for testing purposes.
    /// </summary>
    internal Backgrounder(
        Func<CancellationToken, Task<int>> processAsync,
        IWaitHandleExtensions waitHandleExtensions,
        ILogger logger)
    {
        _logger = logger;
        _processAsync = processAsync;
        _waitHandleExtensions = waitHandleExtensions;
    }

    /// <summary>
    /// Creates an instance of <see cref="Backgrounder"/> that runs a single method in the background from a delegate method.
    /// This constructor exists only for testing purposes.
    /// </summary>
    internal Backgrounder(
        Func<CancellationToken, Task<int>> processAsync,
        Func<CancellationToken, Task>? beforeAsync,
        Func<Task>? afterAsync,
        IWaitHandleExtensions waitHandleExtensions,
        ILogger logger)
    {
        _afterAsync = afterAsync;
        _beforeAsync = beforeAsync;
        _logger = logger;
        _processAsync = processAsync;
        _waitHandleExtensions = waitHandleExtensions;
    }

    /// <inheritdoc />
    public bool IsRunning => _isRunning;

    /// <inheritdoc />
    public void Cancel() => _canceler?.Cancel();

    /// <inheritdoc />
    public void Dispose()
    {
        Stop();
        GC.SuppressFinalize(this);
    }

    /// <inheritdoc />
    public void Start()
    {
        // Throw if we're already running.

        if (_isRunning)
            throw new InvalidOperationException("Backgrounder is already running.");

        // Everything seems fine. Create the services.

        _isRunning = true;
        _canceler = new CancellationTokenSource();
        // A new wake event is created on every start because Stop disposes the previous one.
        _wakeEvent = new AutoResetEvent(false);
        // Passing the token means a cancel before the task begins leaves the task cancelled, which
        // Stop expects as a TaskCanceledException.
        _task = Task.Run(RunAsync, _canceler.Token);
    }

    /// <inheritdoc />
    public void Stop() => Stop(true);

    /// <inheritdoc />
    public void Wake() => _wakeEvent?.Set();

    private async Task RunAsync(CancellationToken cancellationToken)
    {
        try
        {
            // Either a cancellation or a Wake ends the wait early.
            WaitHandle[] waitHandles = [cancellationToken.WaitHandle, _wakeEvent!];
            var beforeInvoked = false;

            try
            {
                if (_beforeAsync is not null)
                {
                    await _beforeAsync(cancellationToken);
                    // Set only after beforeAsync completes, so afterAsync runs only when
                    // beforeAsync was given and finished without throwing.
                    beforeInvoked = true;
                }

                while (!cancellationToken.IsCancellationRequested)
                {
                    // The returned value is the wait in milliseconds before the next run.
                    var timeoutMilliseconds = await _processAsync!(cancellationToken);

                    if (!cancellationToken.IsCancellationRequested)
                        await _waitHandleExtensions.WaitAnyAsync(waitHandles, timeoutMilliseconds);
                }
            }
            catch (OperationCanceledException)
            {
                // Do nothing.
            }

            // This runs after a cancellation too, because the cancellation exception is caught
            // above.
            if (beforeInvoked && _afterAsync is not null)
                await _afterAsync();
        }
        catch (Exception exception)
        {
            _logger.LogAndReportCritical(exception, "Unexpected exception in background processing.");
        }
    }

    private async Task RunAsync()
    {
        _isBackgroundExecution.Value = true;
        // The method group resolves to the looping overload that takes a token.
        var runAsync = _runAsync ?? RunAsync;

        try
        {
            await runAsync(_canceler!.Token);
        }
        finally
        {
            // Marks the backgrounder stopped when the work ends by itself. It does not wait,
            // because this code is running inside that task.
            Stop(false);
        }
    }

    private void Stop(bool waitForTask)
    {
        // Get out if we are not running.

        if (!_isRunning)
            return;

        // Destroy services if running.

        _isRunning = false;
        // Cancel before waiting, or the loop never exits and the Wait below blocks.
        _canceler!.Cancel();

        // Skip the wait when the task is already done or Stop was called from the background work.
        if (waitForTask && !_task!.IsCompleted && !_isBackgroundExecution.Value)
        {
            try
            {
                _task!.Wait();
            }
            catch (AggregateException exception) when (exception.InnerExceptions.First() is TaskCanceledException)
            {
                // Exception expected.
            }
        }

        _task = null;
        _canceler.Dispose();
        _wakeEvent!.Dispose();
        _canceler = null;
        _wakeEvent = null;
    }
}
