/*
 * Outcome of checking bytes for a message, where Length gives a complete message's size.
 */
namespace Dorroza.Communication.Peer.Sockets.Messaging;

internal class EvaluateResult(EvaluateResultCode code, int? length = null)
{
    internal EvaluateResultCode Code => code;
    internal int? Length => length;
}
