/*
 * Handshake reply: failures set only Code and leave ProtocolVersion null, while Success also fills
 * in the host's version, auth code, platform, system id and name.
 */
using System;

namespace Dorroza.Communication.Peer.Authentication;

public class AuthenticationResult
{
    public Version ApplicationVersion { get; set; }
    public string AuthCode { get; set; }
    public AuthenticationResultCode Code { get; set; }
    public string Platform { get; set; }
    public byte? ProtocolVersion { get; set; }
    public string SystemId { get; set; }
    public string SystemName { get; set; }
}
