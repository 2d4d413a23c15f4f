using MudBlazor;

namespace Dorroza.Components.Device;

/// <summary>
/// The device's button.
/// </summary>
public class KonButton : MudButton
{
}
