using MudBlazor;

namespace Dorroza.Components.Device;

/// <summary>
/// The device's flex stack.
/// </summary>
public class KonStack : MudStack
{
}
