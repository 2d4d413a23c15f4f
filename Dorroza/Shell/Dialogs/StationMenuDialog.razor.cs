/*
 * Renders a station menu dialog that lists queue counts for pending work, optionally in-progress
 * work, and finished work, plus a system entry, and opens the matching detail dialog when an entry
 * is clicked. On initialization it points the queue count provider at the current station number
 * and subscribes to its Changed event; Dispose removes that subscription. The render tree is built
 * by hand: BuildRenderTree wraps BuildDialogContent and BuildDialogActions, each row goes through
 * BuildListItem, and count rows get their label and chip from CountContent. A click handler starts
 * the matching Open...Async call without awaiting it and then closes this menu. The _currentDialog
 * field holds the child dialog until its result arrives, so an Open call made while a child is
 * still tracked returns without showing another.
 */
using System;
using System.Threading.Tasks;
using Dorroza.Components.Device;
using Dorroza.Shell.Constants;
using Dorroza.Shell.Components;
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Providers;
using Dorroza.Shell.Stations.Expo.Dialogs;
using Dorroza.Shell.Stations.Make.Dialogs;
using Dorroza.Shell.Dialogs.Sys;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Dorroza.Settings.Site;
using Dorroza.Shell.Stations.Fulfillment.Dialogs;

namespace Dorroza.Shell.Dialogs
{
    /// <summary>
    /// Menu component built from BaseComponent, which supplies CurrentStation, CurrentDevice,
    /// ReRenderDebounced and the base Dispose used here.
    /// </summary>
    public class StationMenuDialog : BaseComponent
    {
        /// <summary>
        /// SVG markup constants, passed as the Icon parameter of the list rows and the close
        /// button.
        /// </summary>
        private const string BacklogIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><path d=\"M12,2C6.48,2,2,6.48,2,12c0,5.52,4.48,10,10,10s10-4.48,10-10C22,6.48,17.52,2,12,2z M12,20c-4.42,0-8-3.58-8-8 c0-4.42,3.58-8,8-8s8,3.58,8,8C20,16.42,16.42,20,12,20z\"/><circle cx=\"7\" cy=\"12\" r=\"1.5\"/><circle cx=\"12\" cy=\"12\" r=\"1.5\"/><circle cx=\"17\" cy=\"12\" r=\"1.5\"/></g></g>";

        private const string InProgressIcon = "<path d=\"M.01 0h24v24h-24V0z\" fill=\"none\"/><path d=\"M12 4V1L8 5l4 4V6c3.31 0 6 2.69 6 6 0 1.01-.25 1.97-.7 2.8l1.46 1.46C19.54 15.03 20 13.57 20 12c0-4.42-3.58-8-8-8zm0 14c-3.31 0-6-2.69-6-6 0-1.01.25-1.970.7-2.8L5.24 7.74C4.46 8.97 4 10.43 4 12c0 4.42 3.58 8 8 8v3l4-4-4-4v3z\"/>";

        private const string FinishedIcon = "<path d=\"M0 0h24v24H0V0zm0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M16.59 7.58L10 14.17l-3.59-3.58L5 12l5 5 8-8zM12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm0 18c-4.42 0-8-3.58-8-8s3.58-8 8-8 8 3.58 8 8-3.58 8-8 8z\"/>";

        private const string SystemIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M19.43 12.98c.04-.32.07-.64.07-.98 0-.34-.03-.66-.07-.98l2.11-1.65c.19-.15.24-.42.12-.64l-2-3.46c-.09-.16-.26-.25-.44-.25-.06 0-.12.01-.17.03l-2.49 1c-.52-.4-1.08-.73-1.69-.98l-.38-2.65C14.46 2.18 14.25 2 14 2h-4c-.25 0-.46.18-.49.42l-.38 2.65c-.61.25-1.17.59-1.69.98l-2.49-1c-.06-.02-.12-.03-.18-.03-.17 0-.34.09-.43.25l-2 3.46c-.13.22-.07.49.12.64l2.11 1.65c-.04.32-.07.65-.07.98 0 .33.03.66.07.98l-2.11 1.65c-.19.15-.24.42-.12.64l2 3.46c.09.16.26.25.44.25.06 0 .12-.01.17-.03l2.49-1c.52.4 1.08.73 1.69.98l.38 2.65c.03.24.24.42.49.42h4c.25 0 .46-.18.49-.42l.38-2.65c.61-.25 1.17-.59 1.69-.98l2.49 1c.06.02.12.03.18.03.17 0 .34-.09.43-.25l2-3.46c.12-.22.07-.49-.12-.64l-2.11-1.65zm-1.98-1.71c.04.31.05.52.05.73 0 .21-.02.43-.05.73l-.14 1.13.89.7 1.08.84-.7 1.21-1.27-.51-1.04-.42-.9.68c-.43.32-.84.56-1.25.73l-1.06.43-.16 1.13-.2 1.35h-1.4l-.19-1.35-.16-1.13-1.06-.43c-.43-.18-.83-.41-1.23-.71l-.91-.7-1.06.43-1.27.51-.7-1.21 1.08-.84.89-.7-.14-1.13c-.03-.31-.05-.54-.05-.74s.02-.43.05-.73l.14-1.13-.89-.7-1.08-.84.7-1.21 1.27.51 1.04.42.9-.68c.43-.32.84-.56 1.25-.73l1.06-.43.16-1.13.2-1.35h1.39l.19 1.35.16 1.13 1.06.43c.43.18.83.41 1.23.71l.91.7 1.06-.43 1.27-.51.7 1.21-1.07.85-.89.7.14 1.13zM12 8c-2.21 0-4 1.79-4 4s1.79 4 4 4 4-1.79 4-4-1.79-4-4-4zm0 6c-1.1 0-2-.9-2-2s.9-2 2-2 2 .9 2 2-.9 2-2 2z\"/>";

        private const string CloseIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";

        /// <summary>
        /// Cascaded by MudBlazor's dialog host when this component is shown as a dialog. Close uses
        /// it to dismiss the menu.
        /// </summary>
        [CascadingParameter] private MudBlazor.IMudDialogInstance MudDialog { get; set; }

        /// <summary>
        /// The counts and the Changed event that drive rerendering both come from this provider.
        /// </summary>
        [Inject] private IQueueCountProvider QueueCountProvider { get; set; }
        [Inject] private IDialogService DialogService { get; set; }

        /// <summary>
        /// The child dialog opened from this menu, or null when none is tracked. It is set after
        /// ShowAsync returns and cleared by WaitForResultAsync once that dialog's result completes.
        /// </summary>
        private IDialogReference _currentDialog;

        /// <summary>
        /// These counts are not cached. They are fetched from the provider each time a row is
        /// rendered, so a rerender after Changed shows fresh numbers.
        /// </summary>
        public int BacklogCount => QueueCountProvider.GetBacklog();
        public int FinishedCount => QueueCountProvider.GetFinished();
        public int InProgressCount => QueueCountProvider.GetInProgress();

        /// <summary>
        /// The in-progress row shows only at Make stations whose device is not in finish-only
        /// mode. Every other combination shows just pending, finished and system.
        /// </summary>
        internal bool ShowInProgress => CurrentStation.Settings.Type == StationType.Make && CurrentDevice.Settings.MakeStationMode != MakeStationMode.FinishOnly;

        /// <summary>
        /// Expo and Fulfillment stations count orders, while Make stations count items. Any other
        /// station type gets an empty label.
        /// </summary>
        internal string PendingLabel => CurrentStation.Settings.Type switch
        {
            StationType.Expo => Resources.PendingOrders,
            StationType.Fulfillment => Resources.PendingOrders,
            StationType.Make => Resources.PendingItems,
            _ => ""
        };

        /// <summary>
        /// Fulfillment stations use the fulfilled wording rather than finished. Unknown station
        /// types get an empty label.
        /// </summary>
        internal string FinishedLabel => CurrentStation.Settings.Type switch
        {
            StationType.Expo => Resources.FinishedOrders,
            StationType.Fulfillment => Resources.FulfilledOrders,
            StationType.Make => Resources.FinishedItems,
            _ => ""
        };

        /// <summary>
        /// The provider must be initialized with the station number before it is subscribed to, so
        /// the counts and change notifications refer to this station.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            QueueCountProvider.Initialize(CurrentStation.Settings.Number);
            QueueCountProvider.Changed += ReRenderDebounced;
        }

        /// <summary>
        /// Removing the handler stops the provider's event from keeping a delegate to this
        /// component after it is disposed.
        /// </summary>
        public override void Dispose()
        {
            QueueCountProvider.Changed -= ReRenderDebounced;

            base.Dispose();
        }

        /// <summary>
        /// The dialog frame takes two fragments. One renders the list body and the other renders
        /// the action buttons.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddAttribute(1, "DialogContent", (RenderFragment)BuildDialogContent);
            builder.AddAttribute(2, "DialogActions", (RenderFragment)BuildDialogActions);
            builder.CloseComponent();
        }

        /// <summary>
        /// The paper is kept at least 300px wide, flat (elevation 0) and outlined, and it holds a
        /// single list whose rows come from BuildListItems.
        /// </summary>
        private void BuildDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudPaper>(0);
            builder.AddComponentParameter(1, "Style", "min-width: 300px;");
            builder.AddComponentParameter(2, "Elevation", 0);
            builder.AddComponentParameter(3, "Outlined", true);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudList<string>>(0);
                paper.AddAttribute(1, "ChildContent", (RenderFragment)BuildListItems);
                paper.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Each row and divider has a fixed sequence number, 0 to 6. When ShowInProgress is false,
        /// sequences 1 and 2 are simply absent, which lets Blazor's diff match the remaining rows
        /// correctly across renders. Each count is read once per render at this point.
        /// </summary>
        private void BuildListItems(RenderTreeBuilder builder)
        {
            // The backlog row is always first, and a click on it runs Backlog.
            BuildListItem(builder, 0, Backlog, BacklogIcon, CountContent(PendingLabel, BacklogCount, Color.Info));

            // The divider sits inside the condition together with its row, so no stray divider
            // appears when the in-progress row is hidden.
            if (ShowInProgress)
            {
                builder.OpenComponent<MudDivider>(1);
                builder.CloseComponent();
                BuildListItem(builder, 2, InProgress, InProgressIcon, CountContent(Resources.InProgressItems, InProgressCount, Color.Success));
            }

            builder.OpenComponent<MudDivider>(3);
            builder.CloseComponent();
            BuildListItem(builder, 4, Finished, FinishedIcon, CountContent(FinishedLabel, FinishedCount, Color.Dark));

            builder.OpenComponent<MudDivider>(5);
            builder.CloseComponent();
            // The system row has a plain text label and no count chip. `this.System` names the
            // method, not the System namespace.
            BuildListItem(builder, 6, this.System, SystemIcon, content =>
            {
                content.OpenComponent<MudText>(0);
                content.AddComponentParameter(1, "Typo", Typo.body1);
                content.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, Resources.System)));
                content.CloseComponent();
            });
        }

        /// <summary>
        /// OpenRegion gives each row its own sequence space, so the inner sequences 0 to 5 can
        /// repeat for every row without clashing with the caller's numbering.
        /// </summary>
        private void BuildListItem(RenderTreeBuilder builder, int sequence, Action onClick, string icon, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudListItem<string>>(0);
            builder.AddComponentParameter(1, "Ripple", false);
            // The Action is wrapped in an EventCallback bound to this component, so Blazor
            // rerenders this component after the click handler runs.
            builder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            builder.AddComponentParameter(3, "Class", "pr-12 py-4");
            builder.AddComponentParameter(4, "Icon", icon);
            builder.AddAttribute(5, "ChildContent", content);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Builds a row body with the label on the left and a small chip showing the count, aligned
        /// centrally on one line. The "n0" format adds group separators and no decimals, for
        /// example 1234 becomes "1,234" under en-US culture.
        /// </summary>
        private static RenderFragment CountContent(string label, int count, Color chipColor) => builder =>
        {
            builder.OpenComponent<KonStack>(0);
            builder.AddComponentParameter(1, "Row", true);
            builder.AddComponentParameter(2, "AlignItems", (AlignItems?)AlignItems.Center);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudText>(0);
                stack.AddComponentParameter(1, "Typo", Typo.body1);
                stack.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, label)));
                stack.CloseComponent();

                stack.OpenComponent<KonChip<string>>(3);
                stack.AddComponentParameter(4, "Color", (Color?)chipColor);
                stack.AddComponentParameter(5, "Size", (Size?)Size.Small);
                stack.AddComponentParameter(6, "Class", "ml-2");
                stack.AddAttribute(7, "ChildContent", (RenderFragment)(chip => chip.AddContent(0, count.ToString("n0"))));
                stack.CloseComponent();
            }));
            builder.CloseComponent();
        };

        /// <summary>
        /// The only action is a Close button, which dismisses the menu without opening anything.
        /// </summary>
        private void BuildDialogActions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DialogActionButton>(0);
            builder.AddComponentParameter(1, "StartIcon", CloseIcon);
            builder.AddComponentParameter(2, "Color", Color.Dark);
            builder.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create(this, (Action)Close));
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resources.Close)));
            builder.CloseComponent();
        }

        private void Close()
        {
            MudDialog.Close();
        }

        /// <summary>
        /// The open task is deliberately not awaited. The child dialog is requested and then this
        /// menu closes straight away, and the task finishes later when the child's result arrives.
        /// The same pattern holds for InProgress, Finished and System.
        /// </summary>
        private void Backlog()
        {
            OpenBacklogAsync();
            Close();
        }

        private void InProgress()
        {
            OpenInProgressAsync();
            Close();
        }

        private void Finished()
        {
            OpenFinishedAsync();
            Close();
        }

        private void System()
        {
            OpenSystemAsync();
            Close();
        }

        /// <summary>
        /// This returns at once if a child dialog is still tracked. It then picks the dialog type
        /// by station type and opens it in its pending mode. For station types other than Make,
        /// Expo and Fulfillment, nothing opens and _currentDialog stays null.
        /// </summary>
        internal async Task OpenBacklogAsync() 
        {
            if (_currentDialog != null) return;

            if (CurrentStation.Settings.Type == StationType.Make)
            {
                DialogParameters parameters = new()
                {
                    { "Mode", MakeItemsDialog.DisplayMode.Pending }
                };

                _currentDialog = await DialogService.ShowAsync<MakeItemsDialog>(null, parameters, DialogConstants.OptionsBlurred);

                await WaitForResultAsync();
            }
            else if (CurrentStation.Settings.Type == StationType.Expo)
            {
                DialogParameters parameters = new()
                {
                    { "Mode", ExpoOrdersDialog.DisplayMode.Pending }
                };

                _currentDialog = await DialogService.ShowAsync<ExpoOrdersDialog>(null, parameters, DialogConstants.OptionsBlurred);

                await WaitForResultAsync();
            }
            else if (CurrentStation.Settings.Type == StationType.Fulfillment)
            {
                DialogParameters parameters = new()
                {
                    { "Mode", FulfillmentOrdersDialog.DisplayMode.Pending }
                };

                _currentDialog = await DialogService.ShowAsync<FulfillmentOrdersDialog>(null, parameters, DialogConstants.OptionsBlurred);

                await WaitForResultAsync();
            }
        }

        /// <summary>
        /// This follows the same pattern as OpenBacklogAsync, but uses the finished mode.
        /// Fulfillment stations use their Fulfilled mode instead.
        /// </summary>
        internal async Task OpenFinishedAsync()
        {
            if (_currentDialog != null) return;

            if (CurrentStation.Settings.Type == StationType.Make)
            {
                DialogParameters parameters = new()
                {
                    { "Mode", MakeItemsDialog.DisplayMode.Finished }
                };

                _currentDialog = await DialogService.ShowAsync<MakeItemsDialog>(null, parameters, DialogConstants.OptionsBlurred);

                await WaitForResultAsync();
            }
            else if (CurrentStation.Settings.Type == StationType.Expo)
            {
                DialogParameters parameters = new()
                {
                    { "Mode", ExpoOrdersDialog.DisplayMode.Finished }
                };

                _currentDialog = await DialogService.ShowAsync<ExpoOrdersDialog>(null, parameters, DialogConstants.OptionsBlurred);

                await WaitForResultAsync();
            }
            else if (CurrentStation.Settings.Type == StationType.Fulfillment)
            {
                DialogParameters parameters = new()
                {
                    { "Mode", FulfillmentOrdersDialog.DisplayMode.Fulfilled }
                };

                _currentDialog = await DialogService.ShowAsync<FulfillmentOrdersDialog>(null, parameters, DialogConstants.OptionsBlurred);

                await WaitForResultAsync();
            }
        }

        /// <summary>
        /// Only Make stations have an in-progress view. For any other type this returns without
        /// opening a dialog.
        /// </summary>
        internal async Task OpenInProgressAsync()
        {
            if (_currentDialog != null) return;

            if (CurrentStation.Settings.Type == StationType.Make)
            {
                DialogParameters parameters = new()
                {
                    { "Mode", MakeItemsDialog.DisplayMode.InProgress }
                };

                _currentDialog = await DialogService.ShowAsync<MakeItemsDialog>(null, parameters, DialogConstants.OptionsBlurred);

                await WaitForResultAsync();
            }
        }

        /// <summary>
        /// The system dialog opens the same way for every station type, and it is given no
        /// parameters.
        /// </summary>
        internal async Task OpenSystemAsync()
        {
            if (_currentDialog != null) return;

            _currentDialog = await DialogService.ShowAsync<SystemDialog>(null, DialogConstants.OptionsBlurred);

            await WaitForResultAsync();
        }

        /// <summary>
        /// This must run only after _currentDialog has been assigned. Clearing the field after
        /// Result completes is what allows the next Open call to show a dialog again.
        /// </summary>
        private async Task WaitForResultAsync()
        {
            await _currentDialog.Result;
            _currentDialog = null;
        }
    }
}
