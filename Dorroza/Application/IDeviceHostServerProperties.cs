namespace Dorroza.Application;

/// <summary>
/// Properties of this device that the server assigns.
/// </summary>
public interface IDeviceHostServerProperties
{
    /// <summary>
    /// Gets the code this device authenticates itself with.
    /// </summary>
    string AuthCode { get; }
}
