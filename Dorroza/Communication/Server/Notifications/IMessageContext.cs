namespace Dorroza.Communication.Server.Notifications;

/// <summary>
/// What came with a notification from the server, handed back to acknowledge it.
/// </summary>
public interface IMessageContext;
