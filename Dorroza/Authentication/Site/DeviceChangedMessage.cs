/*
 * Notification message that carries the number of the one device that changed.
 */
namespace Dorroza.Authentication.Site;

public class DeviceChangedMessage : Notification.Site.IMessage
{
    private readonly int _device;

    public DeviceChangedMessage(int device)
    {
        _device = device;
    }

    public int Device => _device;
}
