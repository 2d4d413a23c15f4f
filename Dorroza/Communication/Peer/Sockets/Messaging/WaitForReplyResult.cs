/*
 * Pairs the outcome code of waiting for a reply with the reply itself; the reply is nullable, so a
 * code without a reply can carry default.
 */
namespace Dorroza.Communication.Peer.Sockets.Messaging
{
    internal class WaitForReplyResult<T>
    {
        internal T? Reply => _reply;
        internal WaitForReplyResultCode Code => _code;

        internal WaitForReplyResult(WaitForReplyResultCode code, T? reply)
        {
            _reply = reply;
            _code = code;
        }

        private readonly T? _reply;
        private readonly WaitForReplyResultCode _code;
    }
}
