using System.Net;

namespace Dorroza.Persistence.System;

/// <summary>
/// A device of the site, with when and from where it was last reached. Deleted is null while the
/// device is active.
/// </summary>
public class Device
{
    public string AuthCode { get; set; }

    public DateTimeOffset? Deleted { get; set; }

    public DateTimeOffset? LastConnectionFrom { get; set; }

    public DateTimeOffset? LastConnectionTo { get; set; }

    public IPAddress? LastIPAddress { get; set; }

    public int Number { get; set; }

    public DateTimeOffset Updated { get; set; }

    public string Verification { get; set; }

    /// <summary>
    /// Covers the fields that come from the site; the connection fields change locally.
    /// </summary>
    public string GenerateVerificationHash() => VerificationHash.Generate(Number, AuthCode, Deleted, Updated);
}
