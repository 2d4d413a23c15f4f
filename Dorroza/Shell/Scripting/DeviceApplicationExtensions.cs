namespace Dorroza.Shell.Scripting;

/// <summary>
/// The script host's InvokeAsync on the device application, which the other version's application had: this version's Blazor components marshal their own rendering, so the work item runs as it is.
/// </summary>
internal static class DeviceApplicationExtensions
{
    public static Task InvokeAsync(this IDeviceApplication application, Func<Task> workItem) => workItem();
}
