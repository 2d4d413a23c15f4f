/*
 * A rerouting change message that also carries the source and leader device numbers, and is an
 * IMessage through its base class.
 */
namespace Dorroza.Printing.Processing.Notifications;

internal class SynchronizeLeaderRerouteMessage(int source, int? target, DateTimeOffset updated, int sourceDevice, int leaderDevice) : RerouteChangedMessage(source, target, updated)
{
    public int SourceDevice { get; set; } = sourceDevice;
    public int LeaderDevice { get; set; } = leaderDevice;
}
