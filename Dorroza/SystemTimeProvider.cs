namespace Dorroza;

/// <summary>
/// Implementation of <see cref="ITimeProvider"/> on the system clock.
/// </summary>
internal class SystemTimeProvider : ITimeProvider
{
    public DateTimeOffset GetLocalNow() => DateTimeOffset.Now;
}
