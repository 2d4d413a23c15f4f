namespace Dorroza.Messaging.Texts;

/// <summary>
/// Gives the guest message template to send for a trigger, or null when none applies.
/// </summary>
internal interface IMessageProvider
{
    TextMessage? GetMessage(TextTrigger trigger, int? destination, DateTimeOffset time, IMessagingOrder? order);
    void Initialize();
}
