namespace Dorroza.Persistence.System;

/// <summary>
/// Which system a device of the site is registered to. Deleted is null while the registration
/// stands.
/// </summary>
public class DeviceRegistration
{
    public DateTimeOffset? Deleted { get; set; }

    public int Device { get; set; }

    public string SystemId { get; set; }

    public DateTimeOffset Updated { get; set; }

    public string Verification { get; set; }

    public string GenerateVerificationHash() => VerificationHash.Generate(Device, SystemId, Deleted, Updated);
}
