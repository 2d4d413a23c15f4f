namespace Dorroza.Messaging;

/// <summary>
/// Runs guest texts and webhooks while the guest experience setting is on.
/// </summary>
public interface IMessagingService {
    Task InitializeAsync(CancellationToken cancellationToken);
    Task TerminateAsync();
}
