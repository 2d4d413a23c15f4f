namespace Dorroza.State.Eventing;

/// A sequence number that is maintained on the main process
/// for each device that emits `DeviceDataEvent` events.
/// Sequence numbers are to ensure that the arrival order of packets does not
/// equate to a skew in the order of anything tha tthe packet may affect.
/// @param Device The index of the device that produced this event
/// @param Sequence The sequence number associated to the event
public record DeviceSequence(int Device, int Sequence);
