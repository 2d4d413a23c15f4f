/*
 * Works out what a local and a remote event store must send each other so that both hold the same
 * events for each device. Compare fills four lists, read through the properties afterwards: event
 * ranges each side must receive, and ignored-event identifiers each side is missing. With no
 * remote summary the local side offers everything, and with an empty local side it requests
 * everything. Otherwise CompareDevices works device by device and calls CompareIgnored to merge
 * each device's ignore lists.
 */
using Dorroza.State.Eventing;
using Dorroza.State.Services.Eventing;

namespace Dorroza.State.Services.Synchronization
{
    internal class EventComparer
    {
        public EventComparer(EventSummary localSummary, EventSummary remoteSummary)
        {
            _localIgnoreNeeds = new List<EventIdentifier>();
            _localSummary = localSummary;
            _localEventNeeds = new List<EventRequest>();
            _remoteSummary = remoteSummary;
            _remoteEventNeeds = new List<EventRequest>();
            _remoteIgnoreNeeds = new List<EventIdentifier>();
        }

        /// <summary>
        /// Ranges the local side lacks and should fetch from the remote; empty until Compare has
        /// run.
        /// </summary>
        internal List<EventRequest> LocalEventNeeds => _localEventNeeds;
        /// <summary>
        /// Identifiers the remote marks as ignored that the local side has not marked.
        /// </summary>
        internal List<EventIdentifier> LocalIgnoreNeeds => _localIgnoreNeeds;
        /// <summary>
        /// Ranges the remote side lacks, to be supplied from local.
        /// </summary>
        internal List<EventRequest> RemoteEventNeeds => _remoteEventNeeds;
        internal List<EventIdentifier> RemoteIgnoreNeeds => _remoteIgnoreNeeds;

        internal void Compare()
        {
            // A default remote summary means nothing is known of the remote, so each local
            // device's full range is offered to it; if local has no devices either, nothing is
            // recorded.
            if (_remoteSummary == default)
            {
                if (_localSummary.Devices.Count > 0)
                {
                    var needs = _localSummary.Devices.Select(i => new EventRequest(i.Device, i.StartingSequence, i.Count));
                    _remoteEventNeeds.AddRange(needs);
                }
            }
            else if (_localSummary.Devices.Count == 0)
            {
                // Every remote range is requested in full; remote ignored identifiers are not
                // collected on this path.
                var needs = _remoteSummary.Devices.Select(i => new EventRequest(i.Device, i.StartingSequence, i.Count));
                _localEventNeeds.AddRange(needs);
            }
            else
            {
                CompareDevices(_localSummary.Devices, _localSummary.Ignored, _remoteSummary.Devices, _remoteSummary.Ignored);
            }
        }

        private void CompareDevices(List<DeviceEventSummary> localDevices, List<EventIdentifier> localIgnored, List<DeviceEventSummary> remoteDevices, List<EventIdentifier> remoteIgnored)
        {
            // Union yields each device once: local devices first, then devices only the remote
            // knows.
            var devices = localDevices
                .Select(i => i.Device)
                .Union(remoteDevices.Select(i => i.Device))
                .ToList();

            // GroupBy keeps each device's identifiers in input order, and the merge in
            // CompareIgnored expects that order to be ascending by sequence.
            var localIgnoreCache = localIgnored
                .GroupBy(i => i.Device)
                .ToDictionary(i => i.Key, i => i.ToList());
            var remoteIgnoreCache = remoteIgnored
                .GroupBy(i => i.Device)
                .ToDictionary(i => i.Key, i => i.ToList());

            // Results are gathered here and appended to the fields only after every device is
            // processed.
            var localNeeds = new List<EventRequest>();
            var localIgnoredNeeds = new List<EventIdentifier>();
            var remoteNeeds = new List<EventRequest>();
            var remoteIgnoredNeeds = new List<EventIdentifier>();

            foreach (var device in devices)
            {
                var localSummary = localDevices.FirstOrDefault(i => i.Device == device);
                var remoteSummary = remoteDevices.FirstOrDefault(i => i.Device == device);

                // A device held by only one side is requested whole from that side, and its ignore
                // lists are skipped by the continue.
                if (remoteSummary == null)
                {
                    remoteNeeds.Add(new EventRequest(localSummary.Device, localSummary.StartingSequence, localSummary.Count));
                    continue;
                }
                if (localSummary == null)
                {
                    localNeeds.Add(new EventRequest(remoteSummary.Device, remoteSummary.StartingSequence, remoteSummary.Count));
                    continue;
                }

                // Equal starting sequences: the side with the larger count supplies the tail. E.g.
                // both start at 1, local count 10, remote count 7: remote needs from 8, count 3,
                // that is 8 to 10.
                if (remoteSummary.StartingSequence == localSummary.StartingSequence)
                {
                    if (localSummary.Count > remoteSummary.Count)
                    {
                        var fromSequence = remoteSummary.StartingSequence + remoteSummary.Count;
                        var count = localSummary.Count - remoteSummary.Count;
                        remoteNeeds.Add(new EventRequest(localSummary.Device, fromSequence, count));
                    }
                    else if (remoteSummary.Count > localSummary.Count)
                    {
                        var fromSequence = localSummary.StartingSequence + localSummary.Count;
                        var count = remoteSummary.Count - localSummary.Count;
                        localNeeds.Add(new EventRequest(remoteSummary.Device, fromSequence, count));
                    }
                }
                else
                {
                    // Different starting sequences: only the last sequences are compared, and the
                    // range after the lower one is requested. E.g. remote starts at 5 with 10
                    // events (last 14), local starts at 1 with 10 (last 10): local needs from 11,
                    // count 4.
                    var remoteLastSequence = remoteSummary.StartingSequence + remoteSummary.Count - 1;
                    var localLastSequence = localSummary.StartingSequence + localSummary.Count - 1;
                    if (remoteLastSequence > localLastSequence)
                    {
                        var needsCount = remoteLastSequence - localLastSequence;
                        localNeeds.Add(new EventRequest(remoteSummary.Device, localLastSequence + 1, needsCount));
                    }
                    else if (localLastSequence > remoteLastSequence)
                    {
                        var needsCount = localLastSequence - remoteLastSequence;
                        remoteNeeds.Add(new EventRequest(localSummary.Device, remoteLastSequence + 1, needsCount));
                    }
                }

                // TryGetValue leaves the list null when a side has no ignored events for this
                // device; CompareIgnored handles each null case on its own branch.
                localIgnoreCache.TryGetValue(device, out var localIgnoreCacheList);
                remoteIgnoreCache.TryGetValue(device, out var remoteIgnoreCacheList);

                // Each side's last sequence is its starting sequence plus its count, less one.
                CompareIgnored(localIgnoreCacheList,
                    localSummary.StartingSequence + localSummary.Count - 1,
                    localIgnoredNeeds,
                    remoteIgnoreCacheList,
                    remoteSummary.StartingSequence + remoteSummary.Count - 1,
                    remoteIgnoredNeeds);
            }

            if (remoteNeeds.Count > 0)
            {
                _remoteEventNeeds.AddRange(remoteNeeds);
            }

            if (remoteIgnoredNeeds.Count > 0)
            {
                _remoteIgnoreNeeds.AddRange(remoteIgnoredNeeds);
            }

            if (localNeeds.Count > 0)
            {
                _localEventNeeds.AddRange(localNeeds);
            }

            if (localIgnoredNeeds.Count > 0)
            {
                _localIgnoreNeeds.AddRange(localIgnoredNeeds);
            }
        }

        /// <summary>
        /// localNeeds receives remote-only identifiers and remoteNeeds receives local-only ones.
        /// </summary>
        private static void CompareIgnored(List<EventIdentifier> localIgnored, int lastLocalSequence, List<EventIdentifier> localNeeds,
            List<EventIdentifier> remoteIgnored, int lastRemoteSequence, List<EventIdentifier> remoteNeeds)
        {
            // With one list absent, the other side's identifiers are passed on only if their
            // sequence is at most the receiving side's last sequence, so no ignore mark is sent
            // for an event that side does not hold.
            if (localIgnored == null)
            {
                if (remoteIgnored != null)
                {
                    foreach (var identifier in remoteIgnored.Where(i => i.Sequence <= lastLocalSequence))
                    {
                        localNeeds.Add(identifier);
                    }
                }
            }
            else if (remoteIgnored == null)
            {
                foreach (var identifier in localIgnored.Where(i => i.Sequence <= lastRemoteSequence))
                {
                    remoteNeeds.Add(identifier);
                }
            }
            else
            {
                // Two-pointer merge: equal sequences are on both sides and skipped, and the
                // smaller one is missing from the other side. E.g. local [3, 7], remote [3, 9]: 3
                // matches, 7 goes to remoteNeeds, then local is exhausted and 9 goes to localNeeds
                // only if it is at most lastLocalSequence.
                var localIgnoredIndex = 0;
                var remoteIgnoredIndex = 0;

                while (localIgnoredIndex < localIgnored.Count || remoteIgnoredIndex < remoteIgnored.Count)
                {
                    // Once one list is exhausted, the rest of the other goes through the same
                    // last-sequence filter as the null cases.
                    if (localIgnoredIndex >= localIgnored.Count)
                    {
                        var identifier = remoteIgnored[remoteIgnoredIndex++];
                        if (identifier.Sequence <= lastLocalSequence)
                        {
                            localNeeds.Add(identifier);
                        }
                        continue;
                    }

                    if (remoteIgnoredIndex >= remoteIgnored.Count)
                    {
                        var identifier = localIgnored[localIgnoredIndex++];
                        if (identifier.Sequence <= lastRemoteSequence)
                        {
                            remoteNeeds.Add(identifier);
                        }
                        continue;
                    }

                    var localIdentifier = localIgnored[localIgnoredIndex];
                    var remoteIdentifier = remoteIgnored[remoteIgnoredIndex];

                    if (localIdentifier.Sequence == remoteIdentifier.Sequence)
                    {
                        localIgnoredIndex++;
                        remoteIgnoredIndex++;
                    }
                    else if (localIdentifier.Sequence < remoteIdentifier.Sequence)
                    {
                        remoteNeeds.Add(localIdentifier);
                        localIgnoredIndex++;
                    }
                    else
                    {
                        localNeeds.Add(remoteIdentifier);
                        remoteIgnoredIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// The four result lists are created empty in the constructor and only appended to.
        /// </summary>
        private readonly List<EventIdentifier> _localIgnoreNeeds;
        private readonly EventSummary _localSummary;
        private readonly List<EventRequest> _localEventNeeds;
        private readonly EventSummary _remoteSummary;
        private readonly List<EventRequest> _remoteEventNeeds;
        private readonly List<EventIdentifier> _remoteIgnoreNeeds;
    }
}
