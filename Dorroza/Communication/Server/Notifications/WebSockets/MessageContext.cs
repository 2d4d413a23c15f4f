/*
 * Carries a received notification's optional ID to handlers so AcknowledgeAsync can send it back.
 */
using System;

namespace Dorroza.Communication.Server.Notifications.WebSockets
{
  class MessageContext : IMessageContext
  {
    public MessageContext(Guid? id)
    { Id = id; }

    internal Guid? Id { get; }
  }
}
