using System.Security.Principal;

namespace Dorroza.Security.Principal;

/// <summary>
/// Calls <see cref="WindowsIdentity" />; only Windows has one.
/// </summary>
public class WindowsIdentityStatics : IWindowsIdentityStatics
{
    public WindowsIdentity GetCurrent()
        => WindowsIdentity.GetCurrent();
}
