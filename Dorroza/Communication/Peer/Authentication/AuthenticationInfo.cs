/*
 * Carries the handshake fields a connecting peer sends; AuthenticationService checks
 * DestinationDevice, SourceDevice, AuthCode and SystemId against the host and its device records.
 */
using System;

namespace Dorroza.Communication.Peer.Authentication;

public class AuthenticationInfo
{
    public Version ApplicationVersion { get; set; }
    public string AuthCode { get; set; }
    public int DestinationDevice { get; set; }
    public string Platform { get; set; }
    public byte ProtocolVersion { get; set; }
    public int SourceDevice { get; set; }
    public string SystemId { get; set; }
    public string SystemName { get; set; }
}
