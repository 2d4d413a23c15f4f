namespace Dorroza.Persistence.System;

/// <summary>
/// This device's registration with the site.
/// </summary>
public class Registration
{
    public string AuthCode { get; set; }

    public int Device { get; set; }

    public int Id { get; set; }

    public Guid Site { get; set; }

    public string SystemId { get; set; }

    public string Verification { get; set; }

    public string GenerateVerificationHash() => VerificationHash.Generate(Id, AuthCode, Device, Site, SystemId);
}
