/*
 * Carries a device number, the sequence number its events start at and how many events follow, for
 * one device's range of events.
 */
namespace Dorroza.State.Eventing;

public class DeviceEventSummary
{
	public DeviceEventSummary(int device, int startingSequence, int count)
	{
		Device = device;
		StartingSequence = startingSequence;
		Count = count;
	}

	public int Device { get; }
	public int StartingSequence { get; }
	public int Count { get; }
}
