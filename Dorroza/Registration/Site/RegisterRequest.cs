/*
 * Immutable request to register a device with a site, carrying the device number, system
 * identifier and version. These values are set only through the constructor.
 */
using Dorroza.DataAnnotations;
using System;
using System.ComponentModel.DataAnnotations;

namespace Dorroza.Registration.Site;

public class RegisterRequest
{
    private readonly int _device;
    private readonly Guid _site;
    private readonly string _systemId;
    private readonly Version _version;

    public RegisterRequest(Guid site, int device, string systemId, Version version)
    {
        _device = device;
        _site = site;
        _systemId = systemId;
        _version = version;
    }

    [RequiredValue]
    public int Device => _device;

    [RequiredValue]
    public Guid Site => _site;

    /// <summary>
    /// Required fails validation when the system identifier is null, empty or whitespace.
    /// </summary>
    [Required]
    public string SystemId => _systemId;

    [RequiredValue]
    public Version Version => _version;
}
