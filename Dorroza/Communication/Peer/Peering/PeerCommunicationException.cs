/*
 * Exception carrying a PeerResult; the public constructor takes the result, and the message
 * constructor always records PeerResult.Error.
 */
namespace Dorroza.Communication.Peer.Peering
{
    public class PeerCommunicationException : Exception
    {
        private readonly PeerResult _result;
        public PeerResult Result => _result;

        public PeerCommunicationException(PeerResult result)
        {
            _result = result;
        }

        internal PeerCommunicationException(string message)
            : base(message)
        {
            _result = PeerResult.Error;
        }
    }
}
