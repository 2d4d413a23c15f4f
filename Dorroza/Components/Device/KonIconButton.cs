using MudBlazor;

namespace Dorroza.Components.Device;

/// <summary>
/// The device's icon button.
/// </summary>
public class KonIconButton : MudIconButton
{
}
