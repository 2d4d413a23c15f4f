using System.Security.Principal;

namespace Dorroza.Security.Principal;

/// <summary>
/// The static members of <see cref="WindowsIdentity" />.
/// </summary>
public interface IWindowsIdentityStatics
{
    /// <summary>
    /// Returns the identity of the current Windows user.
    /// </summary>
    WindowsIdentity GetCurrent();
}
