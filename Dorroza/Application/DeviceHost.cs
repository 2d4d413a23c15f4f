namespace Dorroza.Application;

/// <summary>
/// Implementation of <see cref="IDeviceHost"/> which gets its values from the services that hold
/// each part.
/// </summary>
internal class DeviceHost(
    IDeviceHostConfigProperties configProperties,
    IDeviceHostRuntimeProperties runtimeProperties,
    IDeviceHostServerProperties serverProperties,
    IDeviceHostSystemIdProvider systemIdProvider) : IDeviceHost
{
    public string AuthCode => serverProperties.AuthCode;

    public DateTimeOffset LaunchedTime => runtimeProperties.LaunchedTime;

    public int Number => configProperties.Number;

    public Guid Site => configProperties.Site;

    public Version Version => runtimeProperties.Version;

    public Task<string> GetSystemIdAsync(CancellationToken cancellationToken) =>
        systemIdProvider.GetSystemIdAsync(cancellationToken);
}
