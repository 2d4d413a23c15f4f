namespace Dorroza.Shell.Handlers;

/// <summary>
/// Resets the device to its first start.
/// </summary>
internal interface IResetDeviceHandler
{
    Task<bool> ResetDeviceAsync(bool clearServerRegistration);
}
