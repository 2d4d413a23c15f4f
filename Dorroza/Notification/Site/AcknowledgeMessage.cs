/*
 * Server message tagged "acknowledge" that carries a single Guid identifier.
 */
using System;

namespace Dorroza.Notification.Site
{
    public class AcknowledgeMessage : ServerMessage
    {
        public AcknowledgeMessage() : base("acknowledge")
        {
        }

        public Guid Id { get; set; }
    }
}
