/*
 * Stages bytes in a growable array. A writer fills AvailableMemory and calls AdvanceUsed, and a
 * reader consumes UsedMemory (the bytes from Offset to Used) and calls AdvanceOffset.
 * EnsureCapacity must come before any write that may not fit.
 */
namespace Dorroza.Ingestion.Printer.Communication;

internal class ByteBuffer
{
    private const double GrowthFactor = 1.5;
    private const int TargetSizeBytes = 1024;
    private byte[] _buffer = new byte[TargetSizeBytes];
    private int _offset = 0;
    private int _used = 0;
    internal int Available => _buffer.Length - _used;
    internal Memory<byte> AvailableMemory => new(_buffer, _used, Available);
    internal int Offset => _offset;
    internal int Used => _used;
    internal Memory<byte> UsedMemory => new(_buffer, _offset, _used - _offset);

    internal void AdvanceOffset(int offset)
    {
        _offset += offset;
    }

    internal void AdvanceUsed(int used)
    {
        _used += used;
    }

    internal void EnsureCapacity(int needed)
    {
        if (Available < needed)
            Grow(needed);
    }

    internal void Reset()
    {
        if (_buffer.Length > TargetSizeBytes)
            _buffer = new byte[TargetSizeBytes];

        _offset = 0;
        _used = 0;
    }

    private void Grow(int needed)
    {
        // The new size is the unread bytes plus the request, times 1.5. With Used 1000, Offset 200
        // and 500 needed, it allocates 1950 bytes, moves the 800 unread bytes to the front, and
        // sets Offset 0 and Used 800.
        byte[] buffer = new byte[(int)((_used - _offset + needed) * GrowthFactor)];
        if (_used > 0)
        {
            Array.Copy(_buffer, _offset, buffer, 0, _used - _offset);
            _used = _used - _offset;
            _offset = 0;
        }

        _buffer = buffer;
    }
}
