/*
 * Extends the event processor with an internal update of per-device sequences taken from a list.
 */
using System.Collections.Generic;

namespace Dorroza.State.Eventing;

internal interface IEventProcessorInternal : IEventProcessor
{
    void UpdateDeviceSequences(List<DeviceSequence> deviceSequences);
}
