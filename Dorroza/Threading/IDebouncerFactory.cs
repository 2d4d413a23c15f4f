namespace Dorroza.Threading;

/// <summary>
/// Creates <see cref="IDebouncer"/> instances.
/// </summary>
public interface IDebouncerFactory
{
    IDebouncer Create();
}
