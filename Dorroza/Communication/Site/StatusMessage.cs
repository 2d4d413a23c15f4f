/*
 * Server message tagged "status" that carries an optional array of device states plus an All flag.
 */
using Dorroza.Notification.Site;

namespace Dorroza.Communication.Site
{
    public class StatusMessage : ServerMessage
    {
        public StatusMessage() : base("status")
        {
        }

        public bool All { get; set; }

        public DeviceStatus[]? Devices { get; set; }
    }
}
