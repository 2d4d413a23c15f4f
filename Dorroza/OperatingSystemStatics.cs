namespace Dorroza;

/// <summary>
/// Implementation of <see cref="IOperatingSystem"/> over <see cref="System.OperatingSystem"/>.
/// </summary>
internal class OperatingSystemStatics : IOperatingSystem
{
    public bool IsAndroid() => System.OperatingSystem.IsAndroid();

    public bool IsMacOS() => System.OperatingSystem.IsMacOS();

    public bool IsWindows() => System.OperatingSystem.IsWindows();
}
