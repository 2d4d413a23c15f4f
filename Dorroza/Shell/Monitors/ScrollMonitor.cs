using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace Dorroza.Shell.Monitors
{
    /// <summary>
    /// Represents an intelligent scroll bar that will scroll to the bottom only when the parent container has no
    /// scroll bar, otherwise the scroll bar is kept in the old position.
    /// </summary>
    public class ScrollMonitor : ComponentBase
    {
        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Parameter]
        public string Id { get; set; } = "";

        /// <summary>
        /// observeElement records whether the container is within 1px of the bottom and its
        /// distance from the bottom. On each DOM change, a container at the bottom stays at the
        /// bottom, and otherwise keeps the same distance from the bottom. For example, scrollHeight
        /// 1000 with scrollTop 600 gives a distance of 400; after growing to 1200, scrollTop
        /// becomes 800. The state is held in page-wide variables.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Script || Intelligent Scroll
            // This is required because of the way browsers don't properly clear scrollbar state after modifying DOM
            // or changing styling on the scroll bar, which leaves a cached version of the offset from bottom scroll
            // position which could be invalid / never have resolved when the DOM is first loaded
            __builder.AddMarkupContent(0, "<script>\n    var isScrolledToBottom = false;\n    var scrollPositionFromBottom = 0;\n\n    function checkAndScroll(id) {\n        var container = document.getElementById(id);\n        if (!container) return;\n\n        console.log(\"isScrolledToBottom = \" + isScrolledToBottom);\n        console.log(\"scrollPositionFromBottom = \" + scrollPositionFromBottom);\n\n        if (isScrolledToBottom) {\n            container.scrollTop = container.scrollHeight - container.clientHeight;\n        } else {\n            container.scrollTop = container.scrollHeight - scrollPositionFromBottom;\n        }\n    }\n\n    function observeElement(id) {\n        var container = document.getElementById(id);\n        if (!container) return;\n        \n        isScrolledToBottom = container.scrollHeight - container.clientHeight <= container.scrollTop + 1;\n        scrollPositionFromBottom = container.scrollHeight - container.scrollTop;         \n            \n        const observer = new MutationObserver(() => checkAndScroll(id));\n        observer.observe(container, { childList: true, subtree: true, characterData: false });\n\n        container.addEventListener('scroll', function () {\n            isScrolledToBottom = container.scrollHeight - container.clientHeight <= container.scrollTop + 1;\n            scrollPositionFromBottom = container.scrollHeight - container.scrollTop;\n        });\n    }\n</script>");
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Runs once after the first render, when the container element can be looked up by
                // id.
                await JSRuntime.InvokeVoidAsync("observeElement", Id);
            }
        }
    }
}
