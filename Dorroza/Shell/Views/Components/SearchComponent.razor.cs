/*
 * Shows either a search icon button, when no term is set, or a chip holding the current term.
 * Clicking either one calls SearchAsync, which opens an on-screen keyboard through the input
 * dialog service seeded with the current term. Closing the chip calls ClearSearchAsync, which sets
 * the term to an empty string and so brings the button back. Both methods report the new value
 * through SearchChanged first and then call OnSearchChanged, so a parent bound to Search already
 * holds the new value when its plain callback runs.
 */
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Views.Bases;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Serilog;
using Action = System.Action;

namespace Dorroza.Shell.Views.Components
{
    public partial class SearchComponent : BaseComponent
    {
        ///////////////////////////////////////////
        // Services
        ///////////////////////////////////////////
        #region Services
        [Inject]
        public IInputDialogService InputDialogService { get; set; }
        #endregion

        /////////////////////////////////////////// 
        // Parameters
        ///////////////////////////////////////////
        #region Parameters
        [Parameter]
        public string Search { get; set; }

        /// <summary>
        /// Search and SearchChanged together follow Blazor's naming pattern for two-way binding of
        /// Search.
        /// </summary>
        [Parameter]
        public EventCallback<string> SearchChanged { get; set; }

        /// <summary>
        /// A plain callback with no value, called after SearchChanged. Leaving it null is allowed
        /// because it is called with ?.Invoke.
        /// </summary>
        [Parameter]
        public Action OnSearchChanged { get; set; }

        #endregion

        /////////////////////////////////////////// 
        // Methods
        ///////////////////////////////////////////
        #region Methods
        public async Task SearchAsync()
        {
            // open a keyboard
            Search = await InputDialogService.OpenKeyboardAsync(Resources.App.Search, Search, false, false, 25);

            // notify of new value
            await SearchChanged.InvokeAsync(Search);
            
            // call function
            OnSearchChanged?.Invoke();
            
        }

        /// <summary>
        /// An empty string, not null, is stored and reported, and it switches rendering back to the
        /// icon button.
        /// </summary>
        public async Task ClearSearchAsync()
        {
            // clear the search
            Search = "";

            // notify of new value
            await SearchChanged.InvokeAsync(Search);

            // call function
            OnSearchChanged?.Invoke();
        }
        #endregion

        /////////////////////////////////////////// 
        // Rendering
        ///////////////////////////////////////////
        #region Rendering
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Null and empty are both treated as "no search", so only a real term gets a chip.
            if (!string.IsNullOrEmpty(Search))
            {
                // current search as a chip
                builder.OpenComponent<MudChip<string>>(0);
                builder.AddAttribute(1, "Color", Color.Tertiary);
                // MudBlazor takes icons as SVG path markup strings.
                builder.AddAttribute(2, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>");
                // Clicking the chip reopens the keyboard seeded with the current term, so the term
                // can be edited rather than retyped.
                builder.AddAttribute(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SearchAsync));
                // The close event passes the chip, but the factory overload used here wraps a
                // parameterless method, so that argument is dropped.
                builder.AddAttribute(4, "OnClose", EventCallback.Factory.Create<MudChip<string>>(this, ClearSearchAsync));
                // The chip's text is the current term.
                builder.AddAttribute(5, "ChildContent", (RenderFragment)(chipBuilder => chipBuilder.AddContent(6, Search)));
                builder.CloseComponent();
            }
            else
            {
                // search button
                builder.OpenComponent<MudIconButton>(7);
                builder.AddAttribute(8, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>");
                builder.AddAttribute(9, "Color", Color.Inherit);
                // Clicking the empty-state button goes through the same SearchAsync path as
                // clicking the chip.
                builder.AddAttribute(10, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SearchAsync));
                builder.CloseComponent();
            }
        }
        #endregion

    }
}
