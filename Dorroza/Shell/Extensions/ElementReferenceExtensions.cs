/*
 * Scrolls a Blazor element into view by importing a JavaScript module from this assembly's static
 * content and calling its scrollIntoView function with the element and scroll options.
 */
using Dorroza.Shell.Utilities;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Dorroza.Shell.Extensions;
internal static class ElementReferenceExtensions
{
    public static async ValueTask ScrollIntoViewAsync(
        this ElementReference element,
        IJSRuntime js,
        ScrollOptions options = null!,
        CancellationToken cancellationToken = default)
    {
        options ??= new("auto", "center", "center");
        var module = await js.InvokeAsync<IJSObjectReference>("import", cancellationToken, ["./_content/" + AssemblyUtility.Name + "/js/scrollHelper.js"]);
        await module.InvokeVoidAsync("scrollIntoView", element, options);
        // The module is disposed after every call, so each scroll imports it again.
        await module.DisposeAsync();
    }
}
