/*
 * Empty type used as the request payload for messages that send no data.
 */
namespace Dorroza.Communication.Peer.Peering
{
    public class NoRequest
    {
        public NoRequest()
        {
        }
    }
}
