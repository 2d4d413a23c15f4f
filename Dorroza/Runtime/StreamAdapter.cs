namespace Dorroza.Runtime;

/// <summary>
/// An <see cref="IStream" /> over a <see cref="Stream" />; disposing it disposes the stream.
/// </summary>
public class StreamAdapter(Stream stream) : IStream
{
    private readonly Stream _stream = stream;

    public ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken = default)
        => _stream.ReadAsync(buffer, cancellationToken);

    public ValueTask WriteAsync(ReadOnlyMemory<byte> buffer, CancellationToken cancellationToken = default)
        => _stream.WriteAsync(buffer, cancellationToken);

    public void Dispose()
        => _stream.Dispose();
}
