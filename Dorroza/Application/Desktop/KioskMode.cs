namespace Dorroza.Application.Desktop;

internal class KioskMode() : IKioskMode
{
    public bool IsEnabled => false;
    public bool IsSupported => false;
    public void Disable() => throw new NotSupportedException();
    public void Enable() => throw new NotSupportedException();
}
