/*
 * Shows an order lookup dialog inside the shared system dialog frame, with a search box in the
 * header and a fixed-size content area holding static text. The search box is two-way bound to
 * Search, so typing writes to that property and re-renders the component.
 */
using Dorroza.Shell.Views.Bases;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Views.Components.LookupOrder;

public class LookupOrderDialogComponent : BaseComponent {
    public string Search { get; set; } = "";

    public void Initialize() {
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder) {
        __builder.OpenComponent<SystemDialogComponent>(0);
        __builder.AddAttribute(1, "Title", Resources.LookupOrder.LookupOrderTitle);
        __builder.AddAttribute(2, "ReturnValue", (object)true);
        __builder.AddAttribute(3, "Header", (RenderFragment)((RenderTreeBuilder __builder2) => {
            __builder2.OpenComponent<SearchComponent>(4);
            __builder2.AddAttribute(5, "Search", (object?)Search);
            // Each edit in the search box assigns the new text to Search through this callback,
            // which then re-renders the dialog.
            __builder2.AddAttribute<string?>(6, "SearchChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string?>((object)this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback((object)this, (Action<string?>)(__value => Search = __value), Search)));
            __builder2.CloseComponent();
        }));
        __builder.AddAttribute(7, "Content", (RenderFragment)((RenderTreeBuilder __builder2) => {
            __builder2.AddMarkupContent(8, "<div style=\"width: 1200px; height: 640px\" b-q84oi8bcwv>\n            ORDERS\n        </div>");
        }));
        __builder.CloseComponent();
    }
}
