/*
 * Immutable credentials that a device presents to authenticate against a site: site, device
 * number, system identifier, auth code and version. The constructor sets all of them, and nothing
 * can change them afterwards.
 */
using Dorroza.DataAnnotations;
using System;
using System.ComponentModel.DataAnnotations;

namespace Dorroza.Authentication.Site;

public class AuthenticationInfo
{
    private readonly string _authCode;
    private readonly int _device;
    private readonly Guid _site;
    private readonly string _systemId;
    private readonly Version _version;

    public AuthenticationInfo(Guid site, int device, string systemId, string authCode, Version version)
    {
        _authCode = authCode;
        _device = device;
        _site = site;
        _systemId = systemId;
        _version = version;
    }

    /// <summary>
    /// With its default settings, the standard Required attribute fails validation on a null, empty
    /// or whitespace-only string.
    /// </summary>
    [Required]
    public string AuthCode => _authCode;

    [RequiredValue]
    public int Device => _device;

    [RequiredValue]
    public Guid Site => _site;

    [Required]
    public string SystemId => _systemId;

    [RequiredValue]
    public Version Version => _version;
}
