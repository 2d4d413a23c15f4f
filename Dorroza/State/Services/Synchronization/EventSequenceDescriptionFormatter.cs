/*
 * Builds comma-separated text descriptions of event sets, each entry in the form device:sequence
 * or device:first-last. Requests carry their own range, while identifier and event lists are
 * grouped per device, sorted, and collapsed by GetRanges into runs of consecutive sequences.
 * Output is ordered by device, and an empty input gives an empty string.
 */
using Dorroza.State.Eventing;

namespace Dorroza.State.Services.Synchronization
{
    internal static class EventSequenceDescriptionFormatter
    {
        /// <summary>
        /// A request with count n covers FromSequence through FromSequence + n - 1, e.g. device 2
        /// from 5 count 3 gives "2:5-7". Requests are not merged, so two requests for one device
        /// give two entries.
        /// </summary>
        internal static string Format(List<EventRequest> requests)
        {
            var sequence = new System.Text.StringBuilder();
            var isFirst = true;
            foreach (var request in requests.OrderBy(r => r.Device))
            {
                // isFirst puts the separator before every entry except the first, so no trailing
                // comma appears.
                if (isFirst)
                {
                    isFirst = false;
                }
                else
                {
                    sequence.Append(", ");
                }
                if (request.Count == 1)
                {
                    sequence.Append($"{request.Device}:{request.FromSequence}");
                }
                else
                {
                    sequence.Append($"{request.Device}:{request.FromSequence}-{request.FromSequence + request.Count - 1}");
                }
            }
            return sequence.ToString();
        }

        internal static string Format(List<EventIdentifier> identifiers)
        {
            var sequence = new System.Text.StringBuilder();
            var isFirst = true;
            // Sequences are sorted per device before ranging, so input order does not matter; e.g.
            // device 3 with 9, 4, 6, 5 gives "3:4-6, 3:9".
            foreach (var group in identifiers.GroupBy(i => i.Device).OrderBy(g => g.Key))
            {
                var ranges = GetRanges(group.Select(i => i.Sequence).OrderBy(s => s).ToList());
                foreach (var range in ranges)
                {
                    if (isFirst)
                    {
                        isFirst = false;
                    }
                    else
                    {
                        sequence.Append(", ");
                    }
                    if (range.Item1 == range.Item2)
                    {
                        sequence.Append($"{group.Key}:{range.Item1}");
                    }
                    else
                    {
                        sequence.Append($"{group.Key}:{range.Item1}-{range.Item2}");
                    }
                }
            }
            return sequence.ToString();
        }

        /// <summary>
        /// Same output shape as the identifier overload, taken from each event's Device and
        /// Sequence.
        /// </summary>
        internal static string Format(List<Eventing.EventInfo> events)
        {
            var sequence = new System.Text.StringBuilder();
            bool isFirst = true;
            foreach (var group in events.GroupBy(e => e.Device).OrderBy(g => g.Key))
            {
                var ranges = GetRanges(group.Select(e => e.Sequence).OrderBy(s => s).ToList());
                foreach (var range in ranges)
                {
                    if (isFirst)
                    {
                        isFirst = false;
                    }
                    else
                    {
                        sequence.Append(", ");
                    }
                    if (range.Item1 == range.Item2)
                    {
                        sequence.Append($"{group.Key}:{range.Item1}");
                    }
                    else
                    {
                        sequence.Append($"{group.Key}:{range.Item1}-{range.Item2}");
                    }
                }
            }
            return sequence.ToString();
        }

        /// <summary>
        /// Extends the current run while each value is one more than the run's end and closes it at
        /// any gap; e.g. 1, 2, 3, 7 gives (1,3) and (7,7). A repeated value also closes the run and
        /// starts a new one.
        /// </summary>
        private static List<(int, int)> GetRanges(List<int> sorted)
        {
            var ranges = new List<(int, int)>();
            if (sorted.Count == 0)
            {
                return ranges;
            }
            var start = sorted[0];
            var end = sorted[0];
            for (int i = 1; i < sorted.Count; i++)
            {
                if (sorted[i] == end + 1)
                {
                    end = sorted[i];
                }
                else
                {
                    ranges.Add((start, end));
                    start = sorted[i];
                    end = sorted[i];
                }
            }
            // The last open run is only added after the loop.
            ranges.Add((start, end));
            return ranges;
        }
    }
}
