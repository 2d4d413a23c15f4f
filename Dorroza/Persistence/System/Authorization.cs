namespace Dorroza.Persistence.System;

/// <summary>
/// The access token that the site issued for a registration.
/// </summary>
public class Authorization
{
    public string AccessToken { get; set; }

    public DateTimeOffset Expiration { get; set; }

    public int Id { get; set; }

    public int Registration { get; set; }

    public string Verification { get; set; }

    public string GenerateVerificationHash() => VerificationHash.Generate(Id, AccessToken, Expiration, Registration);

    /// <summary>
    /// The earlier form, which wrote the expiration as whole seconds since the epoch.
    /// </summary>
    public string GenerateVerificationHashOld() => VerificationHash.Generate(Id, AccessToken, Expiration.ToUnixTimeSeconds(), Registration);
}
