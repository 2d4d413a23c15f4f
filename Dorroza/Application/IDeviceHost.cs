namespace Dorroza.Application;

/// <summary>
/// This device: its configured, runtime and server properties, and its system identifier.
/// </summary>
public interface IDeviceHost : IDeviceHostConfigProperties, IDeviceHostRuntimeProperties, IDeviceHostServerProperties,
    IDeviceHostSystemIdProvider
{
}
