namespace Dorroza.Threading;

/// <summary>
/// Implementation of <see cref="IThreadStatics"/>.
/// </summary>
internal class ThreadStatics : IThreadStatics
{
    /// <inheritdoc />
    public void Sleep(int millisecondsTimeout) => Thread.Sleep(millisecondsTimeout);
}
