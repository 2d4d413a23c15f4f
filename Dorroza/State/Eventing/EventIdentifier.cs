/*
 * Immutable pair of device and sequence number; ToString gives "device-sequence", for example
 * "3-42", the same prefix GetIdentifier uses.
 */
namespace Dorroza.State.Eventing;

public class EventIdentifier
{
	private readonly int _device;
	private readonly int _sequence;

	public int Device
	{
		get { return _device; }
	}

	public int Sequence
	{
		get { return _sequence; }
	}

	public EventIdentifier(int device, int sequence)
	{
		_device = device;
		_sequence = sequence;
	}

	public override string ToString()
	{
		return $"{_device}-{_sequence}";
	}
}
