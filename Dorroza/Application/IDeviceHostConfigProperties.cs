namespace Dorroza.Application;

/// <summary>
/// The device's configured identity: its site and its number within that site.
/// </summary>
public interface IDeviceHostConfigProperties
{
    /// <summary>
    /// Gets the device number, 0 while the device is not configured.
    /// </summary>
    int Number { get; }

    /// <summary>
    /// Gets the site the device belongs to, <see cref="Guid.Empty"/> while not configured.
    /// </summary>
    Guid Site { get; }
}
