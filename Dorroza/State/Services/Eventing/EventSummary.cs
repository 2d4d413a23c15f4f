/*
 * Holds per-device event summaries alongside identifiers of ignored events.
 */
using System.Collections.Generic;
using Dorroza.State.Eventing;

namespace Dorroza.State.Services.Eventing
{
    /// <summary>
    /// Record equality compares these lists by reference, not contents.
    /// </summary>
    public record EventSummary(
        List<DeviceEventSummary> Devices,
        List<EventIdentifier> Ignored
    );
}
