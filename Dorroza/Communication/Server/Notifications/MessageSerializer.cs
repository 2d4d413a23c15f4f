/*
 * Turns an incoming notification envelope into a typed message. The outer JSON names a .NET type
 * and may carry an id, and its Message payload is then deserialized a second time as that named
 * type. Any failure is logged and reported, and the result is null with a null id instead of an
 * exception.
 */
using Dorroza.Json;
using Dorroza.Logging;
using Dorroza.Notification.Site;
using Microsoft.Extensions.Logging;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorroza.Communication.Server.Notifications;

internal class MessageSerializer : IMessageSerializer
{
	private readonly ILogger<NotificationService> _logger;

	public MessageSerializer(ILogger<NotificationService> logger)
	{
		_logger = logger;
	}

	public IMessage? Deserialize(string messageText, out Guid? id)
	{
		try
		{
			var receivedMessage = JsonSerializer.Deserialize<ReceivedMessage>(messageText)!;
			var type = Type.GetType(receivedMessage.Type);
			// A type name that cannot be resolved, or that resolves to a type not implementing
			// IMessage, is raised as a JsonException so it takes the same catch path as malformed
			// JSON.
			if (type is null || !typeof(IMessage).IsAssignableFrom(type))
			{
				throw new JsonException(
					$"Unsupported message type: {receivedMessage.Type}");
			}
			id = receivedMessage.Id;
			return (IMessage)JsonSerializer.Deserialize(receivedMessage.Message, type)!;
		}
		catch (Exception ex)
		{
			_logger.LogAndReportError(ex, "Failed deserializing message: {MessageText}",
				messageText);
			id = null;
			return null;
		}
	}

	private class ReceivedMessage
	{
		public string Type { get; set; } = default!;
		[JsonConverter(typeof(RawJsonConverter))]
		public string Message { get; set; } = default!;
		public Guid? Id { get; set; }
	}
}
