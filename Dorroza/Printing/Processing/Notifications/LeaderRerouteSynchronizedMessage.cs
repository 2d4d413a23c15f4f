/*
 * Message that carries the numbers of a source device and a leader device.
 */
using Dorroza.Notification.Site;

namespace Dorroza.Printing.Processing.Notifications;

internal class LeaderRerouteSynchronizedMessage(int sourceDevice, int leaderDevice) : IMessage
{
    public int SourceDevice { get; set; } = sourceDevice;
    public int LeaderDevice { get; set; } = leaderDevice;
}
