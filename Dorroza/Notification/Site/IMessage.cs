namespace Dorroza.Notification.Site;

/// <summary>
/// A notification sent between devices or from the server; its type names how to read it.
/// </summary>
public interface IMessage;
