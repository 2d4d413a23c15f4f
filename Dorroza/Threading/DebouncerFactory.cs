namespace Dorroza.Threading;

/// <summary>
/// Implementation of <see cref="IDebouncerFactory"/>.
/// </summary>
internal class DebouncerFactory : IDebouncerFactory
{
    /// <inheritdoc />
    public IDebouncer Create() => new Debouncer();
}
