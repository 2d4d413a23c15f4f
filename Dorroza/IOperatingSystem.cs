namespace Dorroza;

/// <summary>
/// Tells which operating system the application runs on.
/// </summary>
public interface IOperatingSystem
{
    bool IsAndroid();

    bool IsMacOS();

    bool IsWindows();
}
