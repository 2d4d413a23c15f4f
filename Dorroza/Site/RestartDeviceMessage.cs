/*
 * Message naming a device to restart by its number; unlike ServerMessage subclasses, it has no
 * Type tag.
 */
using Dorroza.Notification.Site;

namespace Dorroza.Site
{
    public class RestartDeviceMessage : IMessage
    {
        public RestartDeviceMessage(int device)
        {
            Device = device;
        }

        public int Device { get; set; }
    }
}
