/*
 * Holds bytes that carry over between socket reads. Append adds bytes at the end, and the unread
 * data runs from Offset up to the used mark. When space runs short, unread bytes are shifted to
 * the front or the array grows by 1.5 times.
 */
using System;

namespace Dorroza.Communication.Peer.Sockets.Messaging;

internal class ByteBuffer(int capacity)
{
    private const double GrowthFactor = 1.5;
    private byte[] _data = new byte[capacity];
    private int _offset;
    private int _used;

    internal byte[] Data => _data;

    /// <summary>
    /// Counts only unread bytes, since bytes before Offset are already consumed.
    /// </summary>
    internal int Length => _used - _offset;

    internal int Offset
    {
        get
        {
            return _offset;
        }

        set
        {
            // Offset must stay below the used mark, so it can never skip past all the data;
            // emptying the buffer goes through Clear instead.
            if (value >= _used)
                throw new InvalidOperationException();

            _offset = value;
        }
    }

    internal void Append(byte[] buffer, int index, int count)
    {
        EnsureCapacity(count);
        Array.Copy(buffer, index, _data, _used, count);
        _used += count;
    }

    internal void Clear()
    {
        _offset = 0;
        _used = 0;
    }

    /// <summary>
    /// Existing unread bytes are always kept. With no consumed prefix the array simply grows;
    /// otherwise live bytes are moved to index 0 if the freed prefix gives enough room, or moved
    /// into a larger array if it does not.
    /// </summary>
    private void EnsureCapacity(int spaceNeeded)
    {
        var availableSpace = _data.Length - _used;
        if (availableSpace < spaceNeeded)
        {
            if (_offset == 0)
            {
                var capacity = CalculateNewCapacity(spaceNeeded);
                var old = _data;
                _data = new byte[capacity];
                Array.Copy(old, 0, _data, 0, _used);
                return;
            }

            if (spaceNeeded <= availableSpace + _offset)
            {
                Array.Copy(_data, _offset, _data, 0, _used - _offset);
                _used -= _offset;
                _offset = 0;
                return;
            }

            var newCapacity = CalculateNewCapacity(spaceNeeded);
            var oldData = _data;
            _data = new byte[newCapacity];
            Array.Copy(oldData, _offset, _data, 0, _used - _offset);
            _used -= _offset;
            _offset = 0;
        }
    }

    private int CalculateNewCapacity(int spaceNeeded)
    {
        // E.g. a 1024-byte array with 1000 used: needing 100 gives 1536, while needing 2000 fails
        // the check and gives (1024+2000)*1.5 = 4536.
        var capacity = (int)(_data.Length * GrowthFactor);
        if (capacity - _used < spaceNeeded)
            capacity = (int)((_data.Length + spaceNeeded) * GrowthFactor);

        return capacity;
    }
}
