/*
 * Holds a version number and an optional time offset as an immutable pair. Both are set once in
 * the constructor and exposed through read-only properties.
 */
namespace Dorroza.State.Services;

public class DeviceState
{
    public DeviceState(int version, DateTimeOffset? offset)
    {
        _offset = offset;
        _version = version;
    }
    
    private readonly DateTimeOffset? _offset;

    public DateTimeOffset? Offset
    {
        get { return _offset; }
    }

    private readonly int _version;

    public int Version
    {
        get { return _version; }
    }
}
