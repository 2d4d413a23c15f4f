namespace Dorroza.Runtime;

/// <summary>
/// The members of a <see cref="Stream" /> that readers and writers of request and response bodies use.
/// </summary>
public interface IStream : IDisposable
{
    ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken = default);

    ValueTask WriteAsync(ReadOnlyMemory<byte> buffer, CancellationToken cancellationToken = default);
}
