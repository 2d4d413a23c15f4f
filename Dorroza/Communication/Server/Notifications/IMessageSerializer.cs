using Dorroza.Notification.Site;

namespace Dorroza.Communication.Server.Notifications;

/// <summary>
/// Serializes and deserializes <see cref="IMessage" />.
/// </summary>
interface IMessageSerializer
{
    /// <summary>
    /// Deserializes <see cref="IMessage" /> from a json string.
    /// </summary>
    /// <param name="messageText">A json message.</param>
    /// <param name="id">The identifier of the message, if present.</param>
    IMessage Deserialize(string messageText, out Guid? id);
}
