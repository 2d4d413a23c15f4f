/*
 * Applies events to the shared state in strict per-device sequence order, under one lock. Locally
 * created events are stamped with the host device, the next sequence, the current time and
 * version, then applied. Received events are first checked for version range, timestamps and
 * sequence, so duplicates are dropped or rejected and gaps throw. Bulk replay can reset the state,
 * applies each event as a load and raises Loaded once the batch completes. After every applied or
 * ignored event, the device's last sequence is recorded.
 */
namespace Dorroza.State.Eventing;

using System.Collections.Generic;
using Dorroza.Application;
using Dorroza.State.Commands;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Threading;

internal class EventProcessor : IEventProcessorInternal
{
    /// <summary>
    /// Accepted versions run from MinimumVersion to CurrentVersion inclusive, so only 5 and 6 pass
    /// verification; locally stamped events get 6.
    /// </summary>
    internal const int CurrentVersion = 6;
    internal const int MinimumVersion = 5;
    /// <summary>
    /// Last recorded sequence per device number; a device with no entry accepts any sequence as its
    /// next one.
    /// </summary>
    private readonly Dictionary<int, int> _deviceSequenceLookup = new();
    private readonly ITimeProvider _timeProvider;
    private readonly ILogger _logger;
    private readonly object _lockObject = new();
    private readonly int _hostDevice;
    private readonly IStateInternal _state;

    int IEventProcessor.CurrentVersion => CurrentVersion;
    /// <summary>
    /// Exposed so callers can hold the same lock that serializes processing and sequence lookups.
    /// </summary>
    public object LockObject => _lockObject;
    int IEventProcessor.MinimumVersion => MinimumVersion;
    protected IReadOnlyDictionary<int, int> DeviceSequenceLookup => _deviceSequenceLookup;

    public EventProcessor(IStateInternal state, ITimeProvider currentTime, IServiceProvider serviceProvider, ILogger<EventProcessor> logger)
    {
        var deviceHostConfig = serviceProvider.GetRequiredService<IDeviceHostConfigProperties>();

        _timeProvider = currentTime;
        _hostDevice = deviceHostConfig.Number;
        _logger = logger;
        _state = state;
    }

    public int? GetNextSequence(int device)
    {
        lock (_lockObject) {
            return GetNextSequenceCore(device);
        }
    }

    public EventProcessResult ProcessEvent(IEvent evt, ProcessEventOptions options)
    {
        lock (_lockObject)
        {
            if (evt.Command is null)
            {
                throw new InvalidOperationException("Command not set.");
            }

            // With SetSourceInfo, the event is stamped instead of verified and is never checked
            // for ignoring. The state also sees it as generating.
            bool setSourceInfo = options.HasFlag(ProcessEventOptions.SetSourceInfo);
            if (setSourceInfo)
            {
                SetSourceInfo(evt);
            }
            else
            {
                if (!VerifySourceInfo(evt, false))
                {
                    // A sequence below the expected one is reported as Duplicate without touching
                    // state or sequences.
                    return EventProcessResult.Duplicate;
                }

                if (ShouldIgnore(evt))
                {
                    // Ignored events still advance the device sequence, so the next event from
                    // that device is not seen as a gap.
                    UpdateSequence(evt);
                    return EventProcessResult.Ignored;
                }
            }

            _logger.LogDebug("Processing event {EventId}.", evt.GetIdentifier());
            ProcessCommand(evt, setSourceInfo, false);
            _logger.LogDebug("Finished processing event {EventId}.", evt.GetIdentifier());

            // The sequence is recorded only after the command is applied; if ProcessCommand
            // throws, the table is unchanged. Example: with device 3 at 7, event 8 succeeds and
            // the next expected sequence becomes 9.
            UpdateSequence(evt);
            return EventProcessResult.Success;
        }
    }

    public void ProcessEvents(IEnumerable<IEvent> events, bool reset, CancellationToken cancellationToken)
    {
        lock (_lockObject)
        {
            // Count enumerates the events for logging and the loop enumerates them again, so the
            // sequence is read twice.
            _logger.LogDebug("Processing {EventCount} events.", events.Count());

            if (reset)
            {
                // Clears both the sequence table and the state, so the first replayed event of
                // each device accepts any sequence.
                Reset();
            }

            foreach (var evt in events)
            {
                if (evt.Command is null)
                {
                    throw new InvalidOperationException("Command not set.");
                }

                cancellationToken.ThrowIfCancellationRequested();

                // During replay a duplicate throws instead of being skipped, and only the stored
                // IsIgnored flag decides skipping; the virtual hook is not consulted.
                VerifySourceInfo(evt, true);
                if (!evt.IsIgnored)
                {
                    ProcessCommand(evt, false, true);
                }

                UpdateSequence(evt);
            }

            _logger.LogDebug("Finished processing events.");
        }

        // Raised after the lock is released, and only when the loop finishes; cancellation or a
        // processing failure throws first and skips it.
        _state.RaiseLoaded();
    }

    public void UpdateDeviceSequences(List<DeviceSequence> deviceSequences)
    {
        // Replaces the whole table; Dictionary.Add throws if the list names the same device twice,
        // keeping the entries added before it.
        _deviceSequenceLookup.Clear();
        deviceSequences.ForEach(i => _deviceSequenceLookup.Add(i.Device, i.Sequence));
    }

    protected virtual bool ShouldIgnore(ICommand command, int sourceDevice) =>
        false;

    private int? GetNextSequenceCore(int device)
    {
        if (_deviceSequenceLookup.TryGetValue(device, out int sequence))
        {
            return sequence + 1;
        }

        return null;
    }

    private void ProcessCommand(IEvent evt, bool generating, bool loading)
    {
        var context = new CommandContext(evt.Device, evt.Created, evt.Version, evt.Received, generating, loading);

        // Any exception from the state is rethrown as ProcessingException naming the event, with
        // the original kept as the inner exception.
        try
        {
            _state.HandleCommand(evt.Command!, context);
        }
        catch (CommandException cex)
        {
            throw new ProcessingException("Failed processing event " + evt.GetIdentifier() + ": " + cex.Message, cex);
        }
        catch (Exception ex)
        {
            throw new ProcessingException("Failed processing event " + evt.GetIdentifier() + ": " + ex.Message, ex);
        }
    }

    private void Reset()
    {
        _deviceSequenceLookup.Clear();
        _state.Clear();
    }

    private void SetSourceInfo(IEvent evt)
    {
        DateTimeOffset now = _timeProvider.GetLocalNow();
        evt.Device = _hostDevice;
        // A host with no recorded sequence stamps 1; otherwise the last recorded value plus one.
        evt.Sequence = GetNextSequenceCore(_hostDevice) ?? 1;
        evt.Created = now;
        evt.Received = now;
        evt.Version = CurrentVersion;
    }

    private bool ShouldIgnore(IEvent evt)
    {
        if (evt.IsIgnored)
        {
            return true;
        }

        if (ShouldIgnore(evt.Command!, evt.Device))
        {
            // The flag is stored on the event, so a later replay through ProcessEvents skips it
            // without asking the hook again.
            evt.IsIgnored = true;
            return true;
        }

        return false;
    }

    private void UpdateSequence(IEvent evt) =>
        _deviceSequenceLookup[evt.Device] = evt.Sequence;

    private bool VerifySourceInfo(IEvent evt, bool exceptionOnDuplicate)
    {
        if (evt.Version < MinimumVersion)
        {
            throw new ProcessingException($"Event version {evt.Version} is less than minimum supported version of {MinimumVersion}.");
        }

        if (evt.Version > CurrentVersion)
        {
            throw new ProcessingException($"Event version {evt.Version} is greater than current version of {CurrentVersion}.");
        }

        if (evt.Created == DateTimeOffset.MinValue)
        {
            throw new ProcessingException("Invalid created value.");
        }

        if (evt.Received == DateTimeOffset.MinValue)
        {
            throw new ProcessingException("Invalid received value.");
        }

        var expectedSequence = GetNextSequenceCore(evt.Device);
        if (evt.Sequence == expectedSequence || expectedSequence is null)
        {
            return true;
        }

        if (evt.Sequence < expectedSequence)
        {
            if (exceptionOnDuplicate)
            {
                throw new ProcessingException("Event " + evt.GetIdentifier() + " duplicated.");
            }

            _logger.LogWarning("Ignoring duplicate event {EventId}.", evt.GetIdentifier());
            return false;
        }

        // Anything above the expected number is a gap: with device 3 at 7, event 9 throws because
        // 8 was expected.
        throw new ProcessingException($"Expected event {expectedSequence} for device {evt.Device} but processing {evt.Sequence}.");
    }
}
