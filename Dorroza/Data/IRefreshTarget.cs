namespace Dorroza.Data;

/// <summary>
/// Defines basic structure of a refresh target. The target cache doesn't define when and how
/// the actual cache content gets refreshed, but it provides properties relevant to cache refresh
/// like timeout state and various run time information. When a target is registered to the refresh host,
/// the host keeps the state of the cache, and it notifies the cache if a reason exists to act.
/// </summary>
public interface IRefreshTarget
{
    /// <summary>
    /// Initializes operation of a cache using the specified caller host responsible
    /// of performing refresh operations.
    /// </summary>
    /// <param name="refreshHost">The service announcing the state changes to the cache.</param>
    void Initialize(IRefreshHost refreshHost);

    /// <summary>
    /// Process a potential refresh operation asynchronously.
    /// </summary>
    /// <param name="context">The refresh context including the cancellation token.</param>
    /// <param name="cancellationToken">The cancellation token for the execution.</param>
    Task<bool> ProcessAsync(RefreshContext context, CancellationToken cancellationToken);

    /// <summary>
    /// Terminates operation of the cache and release all references to use interfaces.
    /// </summary>
    void Terminate();
}
