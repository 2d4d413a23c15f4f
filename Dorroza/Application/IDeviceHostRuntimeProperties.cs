namespace Dorroza.Application;

/// <summary>
/// Properties of the running application on this device.
/// </summary>
public interface IDeviceHostRuntimeProperties
{
    /// <summary>
    /// Gets the application version.
    /// </summary>
    Version Version { get; }

    /// <summary>
    /// Gets the time the application was launched.
    /// </summary>
    DateTimeOffset LaunchedTime { get; }
}
