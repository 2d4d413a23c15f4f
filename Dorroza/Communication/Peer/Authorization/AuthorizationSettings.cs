using Dorroza.Application;
using System;
using System.Security.Cryptography;

namespace Dorroza.Communication.Peer.Authorization;

/// <summary>
/// Authorization settings.
/// </summary>
/// <param name="hostDevice">
/// A service for accessing host device configuration properties.
/// </param>
internal class AuthorizationSettings(IDeviceHostConfigProperties hostDevice)
{
    internal string Audience => _audience;
    internal int ExpiryMinutes => _expiryMinutes;
    internal string Issuer => _issuer;
    internal string Key => _key;
    private const int KeyLength = 32; // 256 bits.
    private readonly string _audience = "Device";
    private readonly int _expiryMinutes = 1440; // 24 hours.
    /// <summary>
    /// The issuer is the host device number as decimal text, e.g. "7".
    /// </summary>
    private readonly string _issuer = hostDevice.Number.ToString();
    /// <summary>
    /// A new random key is made for each instance, so tokens signed with it do not survive a
    /// restart.
    /// </summary>
    private readonly string _key = GenerateKey();

    private static string GenerateKey()
    {
        using var generator = RandomNumberGenerator.Create();
        // Ceiling(32 * 3 / 4) gives 24 random bytes, which Base64 turns into exactly 32 characters
        // with no padding.
        var keyBytes = new byte[(int)Math.Ceiling(KeyLength * 3.0 / 4)]; // Base64 encodes 3 bytes -> 4 characters.
        generator.GetBytes(keyBytes);
        return Convert.ToBase64String(keyBytes);
    }
}
