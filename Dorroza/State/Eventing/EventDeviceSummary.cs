namespace Dorroza.State.Eventing;

/// <summary>
/// The older HTTP version's summary of one device's events of one type: its number and the last
/// sequence held. Declared from 013's event requests; nothing of this program uses it.
/// </summary>
public class EventDeviceSummary
{
	public byte DeviceNumber { get; set; }

	public int LastSequence { get; set; }
}
