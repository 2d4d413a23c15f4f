/*
 * Renders an empty span with data attributes marking it as an elapsed timer and carrying the start
 * instant in Unix milliseconds. The component itself writes no text and has no clock.
 */
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Components.Display;

public class Timer : ComponentBase
{
    [Parameter] public DateTimeOffset Start { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "span");
        __builder.AddAttribute(1, "class", "kd-timer-text");
        __builder.AddAttribute(2, "data-kd-timer", "1");
        __builder.AddAttribute(3, "data-kind", "elapsed");
        // Converted to milliseconds since the Unix epoch in UTC, whatever Start's offset; one
        // second after the epoch gives 1000.
        __builder.AddAttribute(4, "data-start-ms", Start.ToUnixTimeMilliseconds());
        __builder.CloseElement();
    }
}
