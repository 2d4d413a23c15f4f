/*
 * A notification message naming a device number and a timestamp; the constructor sets both into
 * readonly fields, so they cannot change afterwards.
 */
using Dorroza.Notification.Site;

namespace Dorroza.Diagnostic.Site;

public class DeviceDiagnosticRequestMessage(int device, DateTimeOffset timestamp) : IMessage
{
    private readonly int _device = device;
    private readonly DateTimeOffset _timeStamp = timestamp;
    public int Device => _device;

    public DateTimeOffset Timestamp => _timeStamp;
}
