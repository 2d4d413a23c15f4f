/*
 * Code-behind for a clickable count display with a color and width that forwards clicks to the
 * parent's OnClick callback and always uses the filled variant.
 */
using Microsoft.AspNetCore.Components;

using MudBlazor;

namespace Dorroza.Shell.Components.OverwatchSummary;

public partial class PredictionCount : ComponentBase
{
    [Parameter] public EventCallback OnClick { get; set; } = default!;

    [Parameter] public string Value { get; set; } = string.Empty;

    [Parameter] public Color Color { get; set; }

    [Parameter] public int Width { get; set; }

    private async Task Click()
    {
        await OnClick.InvokeAsync();
    }

    private Variant GetVariant()
    {
        return Variant.Filled;
    }
}
