namespace Dorroza.Communication.Peer.Discovery;

/// <summary>
/// Broadcasting settings.
/// </summary>
/// <param name="port">Broadcast destination port.</param>
/// <param name="intervalMilliseconds">Interval between broadcasts.</param>
internal class BroadcastSettings(int port, int intervalMilliseconds)
{
    /// <summary>
    /// Time between broadcasts in milliseconds; Enable rejects values of zero or less.
    /// </summary>
    internal int IntervalMilliseconds => _intervalMilliseconds;
    /// <summary>
    /// UDP destination port; Enable rejects anything outside 1 to 65535.
    /// </summary>
    internal int Port => _port;
    private readonly int _intervalMilliseconds = intervalMilliseconds;
    private readonly int _port = port;
}
