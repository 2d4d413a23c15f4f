/*
 * Pairs a reply value with a success flag; both are set once in the constructor and never change.
 */
namespace Dorroza.Communication.Peer.Sockets.Messaging
{
    internal class ReplyResult<T>
    {
        internal T Reply => _reply;
        internal bool Success => _success;

        internal ReplyResult(bool success, T reply)
        {
            _reply = reply;
            _success = success;
        }

        private readonly T _reply;
        private readonly bool _success;
    }
}
