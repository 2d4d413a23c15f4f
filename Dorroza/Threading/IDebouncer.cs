namespace Dorroza.Threading;

/// <summary>
/// Runs only the latest of a burst of actions, once the burst has been quiet for the given period.
/// </summary>
public interface IDebouncer : IDisposable
{
    /// <summary>
    /// Runs <paramref name="action"/> after <paramref name="debounceMilliseconds"/>, unless another
    /// call comes first and replaces it.
    /// </summary>
    void Debounce(int debounceMilliseconds, Action action);
}
