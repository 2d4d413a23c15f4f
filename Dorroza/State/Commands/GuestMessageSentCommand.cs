/*
 * GuestMessageSent command carrying a guest message number for the order.
 */
namespace Dorroza.State.Commands;

public class GuestMessageSentCommand : OrderCommand
{
    public int GuestMessage { get; set; }
}
