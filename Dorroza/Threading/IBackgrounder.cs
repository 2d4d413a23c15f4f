namespace Dorroza.Threading;

/// <summary>
/// Runs work on a background task until stopped.
/// </summary>
public interface IBackgrounder : IDisposable
{
    /// <summary>
    /// True from <see cref="Start"/> until the work ends or <see cref="Stop"/> is called.
    /// </summary>
    bool IsRunning { get; }

    /// <summary>
    /// Requests cancellation of the work without waiting for it.
    /// </summary>
    void Cancel();

    /// <summary>
    /// Starts the work on a background task.
    /// </summary>
    void Start();

    /// <summary>
    /// Cancels the work and waits for it to end.
    /// </summary>
    void Stop();

    /// <summary>
    /// Ends the current wait between runs early, so the work runs again at once.
    /// </summary>
    void Wake();
}
