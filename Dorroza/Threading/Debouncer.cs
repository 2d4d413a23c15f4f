using System.Diagnostics.CodeAnalysis;

namespace Dorroza.Threading;

/// <summary>
/// Represents an object that invokes an action after a specified debounce period.
/// </summary>
[ExcludeFromCodeCoverage(Justification = "This class is not supported in Omnia SDK.")]
internal class Debouncer : IDebouncer
{
    private readonly Lock _lock = new();
    private bool _disposed;
    private Action? _pendingAction;
    private Timer? _timer;

    [SuppressMessage("Usage", "CA2213:Disposable fields should be disposed", Justification = "Timer is disposed in Dispose method.")]
    /// <inheritdoc />
    public void Debounce(int debounceMilliseconds, Action action)
    {
        using (_lock.EnterScope())
        {
            // Exit if disposed.

            if (_disposed)
                return;

            // Only the latest action is kept, and any earlier pending action is replaced.
            _pendingAction = action;
            ResetOrCreateTimer(debounceMilliseconds);
        }
    }

    private void ResetOrCreateTimer(int debounceMilliseconds)
    {
        // Create or reset the timer.

        if (_timer is null)
        {
            _timer = new Timer(ExecutePendingAction, null, debounceMilliseconds, Timeout.Infinite);
        }
        else
        {
            // Restarts the countdown. An infinite period keeps the timer one-shot.
            _timer.Change(debounceMilliseconds, Timeout.Infinite);
        }
    }

    private void ExecutePendingAction(object? state)
    {
        Action action;

        // Get out if we've been disposed or there is no action to perform.

        using (_lock.EnterScope())
        {
            // The timer callback can still fire after Dispose, so the check is made under the
            // lock.
            if (_disposed || _pendingAction is null)
                return;

            action = _pendingAction;
            // Clearing it means each action runs at most once.
            _pendingAction = null;
        }

        // Perform the action.

        action();
    }

    [SuppressMessage("Usage", "CA1816:Dispose methods should call SuppressFinalize", Justification = "This type does not implement finalizer.")]
    /// <inheritdoc />
    public void Dispose()
    {
        using (_lock.EnterScope())
        {
            // Exit if already disposed.

            if (_disposed)
                return;

            // After this, Debounce calls are ignored.
            _disposed = true;
            _timer?.Dispose();
            _timer = null;

            _pendingAction = null;
        }
    }
}
