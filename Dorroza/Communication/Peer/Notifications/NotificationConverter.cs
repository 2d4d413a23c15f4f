/*
 * Converts IMessage notifications to and from NotificationInfo, which holds a JSON payload and a
 * type name. GetNotificationInfo writes the type name that GetNotification later resolves with
 * Type.GetType before it deserializes the payload.
 */
using System.Text.Json;
using Dorroza.Json;
using Dorroza.Notification.Site;

namespace Dorroza.Communication.Peer.Notifications;

static class NotificationConverter
{
    internal static IMessage GetNotification(NotificationInfo notificationInfo)
    {
        // With throwOnError set, an unknown type name throws here instead of returning null.
        var type = Type.GetType(notificationInfo.Type, throwOnError: true)!;

        if (!typeof(IMessage).IsAssignableFrom(type))
        {
            throw new InvalidCastException($"Type '{type.FullName}' does not implement {nameof(IMessage)}.");
        }

        return (IMessage)JsonSerializer.Deserialize(notificationInfo.Data, type)!;
    }

    internal static NotificationInfo GetNotificationInfo(IMessage message)
    {
        var type = message.GetType();

        return new NotificationInfo()
        {
            Data = JsonSerializer.Serialize(message, type, SerializerOptions.Optimal),
            Type = GetAbbreviatedQualifiedName(type)
        };
    }

    /// <summary>
    /// The name leaves out version, culture and public key token, so it resolves against whichever
    /// version of the named assembly is loaded.
    /// </summary>
    private static string GetAbbreviatedQualifiedName(Type type)
        => $"{type.FullName}, {type.Assembly.GetName().Name}";
}

public class NotificationInfo
{
    [System.Text.Json.Serialization.JsonConverter(typeof(RawJsonConverter))]
    public string Data { get; set; }
    public string Type { get; set; }
}
