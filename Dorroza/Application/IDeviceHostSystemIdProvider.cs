namespace Dorroza.Application;

/// <summary>
/// Provides the system identifier of this device host.
/// </summary>
public interface IDeviceHostSystemIdProvider
{
    /// <summary>
    /// Gets the system identifier of this device host.
    /// </summary>
    Task<string> GetSystemIdAsync(CancellationToken cancellationToken);
}
