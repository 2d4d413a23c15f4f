using Dorroza.Communication.Peer.Peering;
using Dorroza.Data;
using Dorroza.Logging;
using Microsoft.Extensions.Logging;

namespace Dorroza.Data;

/// <summary>
/// Default implementation of <see cref="IDataPurger"/>.
/// </summary>
internal class DataPurger : IDataPurger
{
    #region Fields

    private readonly ILogger _logger;
    private readonly IPeerService _peerService;
    private readonly IPurgeTarget[] _targets;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DataPurger"/> class.
    /// </summary>
    /// <param name="targets">Services containing data to be purged.</param>
    /// <param name="peerService">An <see cref="IPeerService"/> for sending messages to peer devices.</param>
    public DataPurger(IEnumerable<IPurgeTarget> targets, IPeerService peerService, ILogger<DataPurger> logger)
    {
        _logger = logger;
        _peerService = peerService;
        // The targets are copied into an array once, so the enumerable is not re-enumerated on
        // each purge.
        _targets = [.. targets];
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Purges deleted records.
    /// </summary>
    /// <param name="deletedBefore">The time before which all marked-deleted records should be purged.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/>.</returns>
    public async Task PurgeAsync(DateTimeOffset deletedBefore, CancellationToken cancellationToken)
    {
        // The peer connection state is read once, so every target in this pass sees the same value
        // even if peers connect or drop meanwhile.
        var context = new PurgeContext(_peerService.AllPeersConnected);

        // Targets run one at a time in registration order; a failure or cancellation in one is
        // logged and the loop moves on to the next.
        foreach (var target in _targets)
        {
            try
            {
                await target.PurgeAsync(deletedBefore, context, cancellationToken);
            }
            catch (TaskCanceledException)
            {
                _logger.LogDebug("Purging data for target {Target} was cancelled.", target.GetType().Name);
            }
            catch (Exception e)
            {
                _logger.LogAndReportError(e, "Unexpected error purging data for target {Target}.", target.GetType().Name);
            }
        }
    }

    #endregion Methods
}
