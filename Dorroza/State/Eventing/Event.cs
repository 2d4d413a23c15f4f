/*
 * Mutable event record that pairs a command with its device, sequence, version and created and
 * received times; Command is expected to be set after construction.
 */
using Dorroza.State.Commands;

namespace Dorroza.State.Eventing;

public class Event : IEvent
{
	public ICommand Command { get; set; } = default!;
	public DateTimeOffset Created { get; set; }
	public int Device { get; set; }
	public bool IsIgnored { get; set; }
	public DateTimeOffset Received { get; set; }
	public int Sequence { get; set; }
	public int Version { get; set; }
}
