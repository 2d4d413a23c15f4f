/*
 * Shows a small MudBlazor icon whose shape and color follow the network availability reported by
 * the injected communication status. OnParametersSet reads the current availability once, then
 * subscribes to NetworkAvailabilityChanged. Each event recomputes Icon and Color through SetValues
 * and asks Blazor to render again. BuildRenderTree only reads those two properties, so whatever
 * SetValues last stored is what appears.
 */
using Dorroza.Communication;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Views.Components
{
    public class NetworkStatusComponent : ComponentBase
    {
        private const string WirelessIcon = "<g><path d=\"M0,0h24v24H0V0z\" fill=\"none\"/></g><g><path d=\"M12,4C7.31,4,3.07,5.9,0,8.98L12,21L24,8.98C20.93,5.9,16.69,4,12,4z\"/></g>";

        [Inject]
        public ICommunicationStatus CommunicationStatus { get; set; }

        public string Icon { get; set; }
        public Color Color { get; set; }

        protected override void OnParametersSet()
        {
            base.OnParametersSet();

            // This sets the starting icon from the current state, because the event fires only on
            // later changes. This version's status does not tell wired from wireless: the wired
            // icon shows.
            SetValues(CommunicationStatus.IsNetworkAvailable, false);

            CommunicationStatus.NetworkAvailabilityChanged += available =>
            {
                SetValues(available, false);

                // The event may be raised off the renderer's synchronization context, so
                // StateHasChanged is dispatched through InvokeAsync; the returned task is not
                // awaited.
                InvokeAsync(StateHasChanged);
            };
        }

        /// <summary>
        /// An available network gives an up icon with inherited color, wireless or not; an
        /// unavailable one gives NetworkDown in the error color in both branches.
        /// </summary>
        private void SetValues(bool available, bool wireless)
        {
            if (wireless == true)
            {
                if (available == true)
                {
                    Icon = WirelessIcon;
                    Color = Color.Inherit;
                }
                else
                {
                    Icon = Icons.NetworkDown;
                    Color = Color.Error;
                }
            }
            else
            {
                if (available == true)
                {
                    Icon = Icons.NetworkUp;
                    Color = Color.Inherit;
                }
                else
                {
                    Icon = Icons.NetworkDown;
                    Color = Color.Error;
                }
            }
        }

        /// <summary>
        /// Emits one small MudIcon; Icon and Color must already be set, which OnParametersSet
        /// ensures before the first render.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudIcon>(0);
            builder.AddAttribute(1, "Icon", Icon);
            builder.AddAttribute(2, "Size", Size.Small);
            builder.AddAttribute(3, "Color", Color);
            builder.CloseComponent();
        }
    }
}
