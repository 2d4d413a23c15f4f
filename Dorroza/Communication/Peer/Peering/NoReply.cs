/*
 * Empty type used as the reply type when a reply carries nothing.
 */
namespace Dorroza.Communication.Peer.Peering
{
    public class NoReply
    {
        public NoReply()
        {
        }
    }
}
