namespace Dorroza.Communication.Peer.Sockets.Messaging;

internal class EvaluateResult(EvaluateResultCode code, int? length)
{
    internal EvaluateResultCode Code => code;
    internal int? Length => length;
}
