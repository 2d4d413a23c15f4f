/*
 * Table component that renders an inner MudTable with fixed settings: a fixed header, no border or
 * elevation, a height of 500px and virtualization. It forwards only some of its own parameters to
 * the inner table. An info alert with NoRecordsText is shown when there are no rows. It then emits
 * a script defining setTableHeight and calls that function once after the first render to size the
 * table container from its surroundings.
 */
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using MudBlazor;
using System.Diagnostics.CodeAnalysis;

namespace Dorroza.Shell.Components;

public class KonTable<T> : MudTable<T>
{
    /// <summary>
    /// Resizes only the first .mud-table-container in the document, setting it and its parent to
    /// the grandparent's height minus 70. For example, an 800px grandparent gives 730px.
    /// </summary>
    private const string SetTableHeightScript = "<script>\n    function setTableHeight() {\n        var tableContainer = document.querySelector(`.mud-table-container`);\n        if (tableContainer) {\n            var root = tableContainer.parentElement.parentElement;\n            tableContainer.style.height = (root.clientHeight - 70) + \"px\";\n            tableContainer.parentElement.style.height = (root.clientHeight - 70) + \"px\";\n        }\n    }\n</script>";

    [Parameter, AllowNull]
    public string NoRecordsText { get; set; }

    /// <summary>
    /// Only the parameters listed below reach the inner table. Any other MudTable parameter set on
    /// this component is not passed on.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTable<T>>(0);
        builder.AddComponentParameter(1, "Items", Items);
        builder.AddComponentParameter(2, "FixedHeader", true);
        builder.AddComponentParameter(3, "Bordered", false);
        builder.AddComponentParameter(4, "Elevation", 0);
        builder.AddComponentParameter(5, "HeaderContent", HeaderContent);
        builder.AddComponentParameter(6, "ToolBarContent", ToolBarContent);
        builder.AddComponentParameter(7, "RowTemplate", RowTemplate);
        builder.AddComponentParameter(8, "RowStyleFunc", RowStyleFunc);
        builder.AddComponentParameter(9, "Filter", Filter);
        builder.AddComponentParameter(10, "Loading", Loading);
        builder.AddComponentParameter(11, "Height", "500px");
        builder.AddComponentParameter(12, "Virtualize", true);
        builder.AddComponentParameter(13, "OverscanCount", 5);
        // The empty-table content is an informational alert holding NoRecordsText, with sequence
        // numbers 15 to 20 used inside the nested fragments.
        builder.AddAttribute(14, "NoRecordsContent", (RenderFragment)(noRecordsBuilder =>
        {
            noRecordsBuilder.OpenComponent<MudAlert>(15);
            noRecordsBuilder.AddComponentParameter(16, "Severity", Severity.Info);
            noRecordsBuilder.AddComponentParameter(17, "Class", "ma-8");
            noRecordsBuilder.AddComponentParameter(18, "ContentAlignment", HorizontalAlignment.Center);
            noRecordsBuilder.AddAttribute(19, "ChildContent", (RenderFragment)(alertBuilder =>
            {
                alertBuilder.AddContent(20, NoRecordsText);
            }));
            noRecordsBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(21, "\n\n");
        // The script follows the table markup, so setTableHeight is defined in the page before
        // OnAfterRenderAsync calls it.
        builder.AddMarkupContent(22, SetTableHeightScript);
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // The height is set only after the first render. Later renders or size changes do not
            // call it again.
            await JSRuntime.InvokeVoidAsync("setTableHeight");
        }
    }

    [Inject]
    private IJSRuntime JSRuntime { get; set; } = default!;
}
