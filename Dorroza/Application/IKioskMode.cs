namespace Dorroza.Application;

/// <summary>
/// Locks the device to this application, where the platform supports it.
/// </summary>
public interface IKioskMode
{
    bool IsEnabled { get; }

    bool IsSupported { get; }

    void Disable();

    void Enable();
}
