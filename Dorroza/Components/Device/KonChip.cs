using MudBlazor;

namespace Dorroza.Components.Device;

/// <summary>
/// The device's chip.
/// </summary>
public class KonChip<T> : MudChip<T>
{
}
