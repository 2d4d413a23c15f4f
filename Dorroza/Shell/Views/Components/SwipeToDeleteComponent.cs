/*
 * Wraps a row so a right-to-left swipe reveals a delete button and a left-to-right swipe hides it
 * again. The row is a fixed-height paper holding a drawer container. In it, a right-anchored,
 * 100px mini drawer carries the delete button, and the child content follows. DrawerOpen drives
 * the drawer's Open state; swipes set it and the drawer's OpenChanged writes back into it.
 * DeleteAsync hides the drawer with an inline style before awaiting OnDelete, and the parent does
 * the actual removal.
 */
using System;
using System.Threading.Tasks;
using Dorroza.Shell.Views.Bases;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Serilog;

namespace Dorroza.Shell.Views.Components
{
    public partial class SwipeToDeleteComponent : BaseComponent
    {

        #region Parameters
        /// <summary>
        /// Raised by DeleteAsync after the drawer has been hidden; the parent removes the row.
        /// </summary>
        [Parameter]
        public EventCallback OnDelete { get; set; }

        /// <summary>
        /// Rendered inside the drawer container after the drawer, as the row's visible content.
        /// </summary>
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        /// <summary>
        /// Sets both the paper height and the delete button height. With the default of 40 they
        /// become "40px" and "height: 40px;".
        /// </summary>
        [Parameter] 
        public int Height { get; set; } = 40;

        /// <summary>
        /// Empty during normal use. It is set to "display: none;" by DeleteAsync and cleared again
        /// by the next swipe.
        /// </summary>
        public string DrawerStyle { get; set; }

        /// <summary>
        /// Bound to the drawer's Open attribute and written back by its OpenChanged callback.
        /// </summary>
        public bool DrawerOpen { get; set; }

        /// <summary>
        /// Overwritten with the rendered drawer instance by the reference capture in
        /// BuildRenderTree.
        /// </summary>
        MudDrawer mudDrawer = new MudDrawer();
        #endregion


        #region Methods
        /// <summary>
        /// Every swipe first clears DrawerStyle so that a drawer hidden by an earlier delete can
        /// show again. Only the two horizontal directions change DrawerOpen; any other direction
        /// just re-renders with the cleared style.
        /// </summary>
        public void OnSwipe(SwipeDirection direction)
        {
            DrawerStyle = "";

            if (direction == SwipeDirection.LeftToRight)
            {
                DrawerOpen = false;
                StateHasChanged();
            }
            else if (direction == SwipeDirection.RightToLeft)
            {
                DrawerOpen = true;
                StateHasChanged();
            }
        }

        public async Task DeleteAsync()
        {
            // Hiding the drawer before the await lets the button vanish even if the parent takes
            // time to remove the row. DrawerOpen itself is left true.
            DrawerStyle = "display: none;";

            await OnDelete.InvokeAsync();
        }

        #endregion


        #region Rendering
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // Scoped CSS marker, so the component's isolated styles match this wrapper.
            builder.AddAttribute(1, "b-1vqx6w697e");

            builder.OpenComponent<MudSwipeArea>(2);
            // Only the end of a swipe is handled, and only its direction is passed on to OnSwipe.
            builder.AddAttribute(3, "OnSwipeEnd", EventCallback.Factory.Create<SwipeEventArgs>(this, e => OnSwipe(e.SwipeDirection)));
            builder.AddAttribute(4, "Style", "width: 100%;");
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(swipeBuilder =>
            {
                swipeBuilder.OpenComponent<MudPaper>(6);
                swipeBuilder.AddAttribute(7, "Height", $"{Height}px");
                // overflow:hidden keeps the drawer clipped to the row's bounds.
                swipeBuilder.AddAttribute(8, "Style", "overflow:hidden; position:relative;");
                swipeBuilder.AddAttribute(9, "Elevation", 0);
                swipeBuilder.AddAttribute(10, "Square", true);
                swipeBuilder.AddAttribute(11, "Outlined", false);
                swipeBuilder.AddAttribute(12, "ChildContent", (RenderFragment)(paperBuilder =>
                {
                    paperBuilder.OpenComponent<MudDrawerContainer>(13);
                    paperBuilder.AddAttribute(14, "Class", "mud-height-full");
                    paperBuilder.AddAttribute(15, "ChildContent", (RenderFragment)(containerBuilder =>
                    {
                        // drawer with the delete button
                        containerBuilder.OpenComponent<MudDrawer>(16);
                        containerBuilder.AddAttribute(17, "Fixed", false);
                        containerBuilder.AddAttribute(18, "Width", "100px");
                        containerBuilder.AddAttribute(19, "Style", DrawerStyle);
                        containerBuilder.AddAttribute(20, "Elevation", 0);
                        // Anchoring on the right makes the drawer appear from the edge a
                        // right-to-left swipe moves toward.
                        containerBuilder.AddAttribute(21, "Anchor", Anchor.Right);
                        containerBuilder.AddAttribute(22, "Variant", DrawerVariant.Mini);
                        containerBuilder.AddAttribute(23, "ClipMode", DrawerClipMode.Never);
                        containerBuilder.AddAttribute(24, "Open", DrawerOpen);
                        // Writing the drawer's own open changes back keeps DrawerOpen in step when
                        // the drawer closes itself.
                        containerBuilder.AddAttribute(25, "OpenChanged", EventCallback.Factory.Create<bool>(this, value => DrawerOpen = value));
                        containerBuilder.AddAttribute(26, "ChildContent", (RenderFragment)(drawerBuilder =>
                        {
                            drawerBuilder.OpenComponent<MudButton>(27);
                            drawerBuilder.AddAttribute(28, "Variant", Variant.Text);
                            drawerBuilder.AddAttribute(29, "Style", $"height: {Height}px; color: #fff;");
                            drawerBuilder.AddAttribute(30, "Size", Size.Small);
                            // The delete button only triggers DeleteAsync; the row is not removed
                            // here.
                            drawerBuilder.AddAttribute(31, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteAsync));
                            drawerBuilder.AddAttribute(32, "ChildContent", (RenderFragment)(buttonBuilder =>
                            {
                                buttonBuilder.OpenComponent<MudIcon>(33);
                                buttonBuilder.AddAttribute(34, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>");
                                buttonBuilder.AddAttribute(35, "Size", Size.Medium);
                                buttonBuilder.AddAttribute(36, "Class", "pr-1");
                                buttonBuilder.CloseComponent();
                            }));
                            drawerBuilder.CloseComponent();
                        }));
                        // Replaces the field's initial MudDrawer with the instance actually
                        // rendered.
                        containerBuilder.AddComponentReferenceCapture(37, drawer => mudDrawer = (MudDrawer)drawer);
                        containerBuilder.CloseComponent();

                        // row content
                        containerBuilder.AddContent(39, ChildContent);
                    }));
                    paperBuilder.CloseComponent();
                }));
                swipeBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.CloseElement();
        }
        #endregion
    }
}
