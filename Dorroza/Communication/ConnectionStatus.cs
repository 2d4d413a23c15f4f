/*
 * Names three connection states: Disconnected, Connected and Leader, with Disconnected as the zero
 * default.
 */
namespace Dorroza.Communication;

public enum ConnectionStatus
{
    Disconnected,
    Connected,
    Leader
}
