/*
 * Immutable record of which guest message was sent and when.
 */
namespace Dorroza.State
{
    internal class SentGuestMessage : IGuestMessage
    {
        public SentGuestMessage(int guestMessage, DateTimeOffset time)
        {
            GuestMessage = guestMessage;
            Time = time;
        }

        public int GuestMessage { get; }

        public DateTimeOffset Time { get; }
    }
}
