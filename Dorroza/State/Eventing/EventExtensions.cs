/*
 * Builds an event label such as "3-42:OrderAdd" from device, sequence and the command's type name.
 */
namespace Dorroza.State.Eventing;

public static class EventExtensions
{
	public static string GetIdentifier(this IEvent evt)
	{
		string name = evt.Command.GetType().Name;

		// "Command" is seven characters, so OrderAddCommand becomes OrderAdd; other names are kept
		// whole.
		if (name.EndsWith("Command"))
			name = name[..^7];

		return $"{evt.Device}-{evt.Sequence}:{name}";
	}
}
