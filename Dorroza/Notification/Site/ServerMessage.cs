/*
 * Base for server messages, whose read-only Type tag each subclass sets through the constructor.
 */
namespace Dorroza.Notification.Site
{
    public abstract class ServerMessage : IMessage
    {
        protected ServerMessage(string type)
        {
            Type = type;
        }

        public string Type { get; }
    }
}
