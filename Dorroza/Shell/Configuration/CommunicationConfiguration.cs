/*
 * Communication settings with a single flag, PeerlessLeader, which is false by default.
 */
namespace Dorroza.Shell.Configuration;

internal class CommunicationConfiguration
{
    public bool PeerlessLeader { get; set; }
}
