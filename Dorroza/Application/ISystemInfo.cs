namespace Dorroza.Application;

/// <summary>
/// Information about the machine the application runs on.
/// </summary>
public interface ISystemInfo
{
    /// <summary>
    /// Gets the machine's name.
    /// </summary>
    string DeviceName { get; }

    /// <summary>
    /// Gets a description of the operating system.
    /// </summary>
    string Platform { get; }
}
