namespace Dorroza.Threading;

/// <summary>
/// A counter that threads can wait on until it reaches a value.
/// </summary>
public sealed class CounterEvent : IDisposable
{
    private int _count;
    private readonly Lock _lock = new();
    private readonly ManualResetEventSlim _changed = new(false);

    public CounterEvent(int initialCount)
    {
        _count = initialCount;
    }

    /// <summary>
    /// Gets the current count.
    /// </summary>
    public int Count => Volatile.Read(ref _count);

    public void Increment() => Add(1);

    public void Decrement() => Add(-1);

    /// <summary>
    /// Blocks until the count equals <paramref name="value" />; returns false when the timeout passes first.
    /// </summary>
    public bool Wait(int value, int millisecondsTimeout = Timeout.Infinite)
    {
        var deadline = millisecondsTimeout == Timeout.Infinite ? long.MaxValue : System.Environment.TickCount64 + millisecondsTimeout;
        while (true)
        {
            using (_lock.EnterScope())
            {
                if (_count == value)
                    return true;
                _changed.Reset();
            }

            var remaining = deadline == long.MaxValue ? Timeout.Infinite : (int)Math.Max(0, deadline - System.Environment.TickCount64);
            if (remaining == 0 || !_changed.Wait(remaining))
                return Count == value;
        }
    }

    public void Dispose() => _changed.Dispose();

    private void Add(int delta)
    {
        using (_lock.EnterScope())
        {
            _count += delta;
            _changed.Set();
        }
    }
}
