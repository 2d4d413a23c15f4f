/*
 * Contract for starting and stopping peer communication, with an initialized flag.
 */
namespace Dorroza.Communication.Peer;

public interface IPeerCommunication
{
    bool IsInitialized { get; }

    void Initialize( );
    void Terminate( );
}
