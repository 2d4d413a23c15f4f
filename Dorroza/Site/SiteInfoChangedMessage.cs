/*
 * Message with no payload, so its type is the only information it carries.
 */
using Dorroza.Notification.Site;

namespace Dorroza.Site
{
    public class SiteInfoChangedMessage : IMessage
    {
        public SiteInfoChangedMessage()
        {
        }
    }
}
