/*
 * Serves the root address by rendering the screen component and then the system status
 * notifications component, in that order, with no parameters passed to either.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Dorroza.Shell
{
    [Route("/")]
    public class Main : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Dorroza.Shell.Views.Components.ScreenComponent>(0);
            builder.CloseComponent();
            builder.OpenComponent<Dorroza.Shell.Views.Components.SystemStatusNotificationsComponent>(1);
            builder.CloseComponent();
        }
    }
}
