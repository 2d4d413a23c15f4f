/*
 * Copies the leader's offset to this device after checking that both run the same state version.
 * It reads the leader's state through the state client. It returns false if that read fails, if
 * the version differs from the local event processor's, or if the leader has no offset yet.
 * Otherwise it sets the local offset when the two differ and returns true.
 */
namespace Dorroza.State.Services.Synchronization.Tasks.Leader;

using Dorroza.State.Eventing;
using Dorroza.State.Services.Offset;
using Dorroza.State.Services.Peering;
using Microsoft.Extensions.Logging;
using System.Threading;
using System.Threading.Tasks;

internal class SynchronizeLeaderOffsetTask : ISynchronizeLeaderOffsetTask
{
    private readonly IEventProcessor _eventProcessor;
    private readonly int _leaderDevice;
    private readonly IStateServiceClient _leaderOffset;
    private readonly IOffsetServiceInternal _localOffset;
    private readonly ILogger _logger;

    public SynchronizeLeaderOffsetTask(
        int leaderDevice,
        IStateServiceClient leaderOffset,
        IOffsetServiceInternal localOffset,
        IEventProcessor eventProcessor,
        ILogger logger)
    {
        _eventProcessor = eventProcessor;
        _leaderDevice = leaderDevice;
        _leaderOffset = leaderOffset;
        _localOffset = localOffset;
        _logger = logger;
    }

    public async Task<bool> ExecuteAsync(CancellationToken cancellationToken)
    {
        var leaderState = await _leaderOffset.GetStateAsync(_leaderDevice, cancellationToken);
        if (leaderState == null)
            return false;

        // A version mismatch stops synchronization with an error instead of adopting the leader's
        // offset.
        if (leaderState.Version != _eventProcessor.CurrentVersion)
        {
            _logger.LogError("Leader state version of {LeaderVersion} does not match local state version of {LocalVersion}.", leaderState.Version, _eventProcessor.CurrentVersion);
            return false;
        }

        var leaderOffset = leaderState.Offset;
        if (leaderOffset == null)
        {
            _logger.LogDebug("Waiting for leader to determine offset before we can sync state.");
            return false;
        }

        // When the offsets are equal the write is skipped; true is returned either way.
        if (leaderOffset != _localOffset.OffsetInternal)
        {
            _logger.LogInformation("Setting local offset from leader to {NewOffset}.",
                leaderOffset.Value);

            await _localOffset.SetOffsetAsync(leaderOffset.Value, true, cancellationToken);
        }

        return true;
    }
}
