namespace Dorroza.Messaging.Texts;

/// <summary>
/// Queues guest texts and sends them to the server.
/// </summary>
internal interface ITextService
{
    Task AddNewAsync(TextTrigger trigger, string phone, DateTimeOffset time, int expiryMinutes, IMessagingOrder? order);
    Task InitializeAsync(CancellationToken cancellationToken);
    void Terminate();
}
