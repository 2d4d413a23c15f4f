/*
 * Shows why a make item was rejected and lets the station acknowledge it. Each time parameters are
 * set, the rejecting station and reason ids on the item's review are resolved through the settings
 * service into names on a private view model. While open, the dialog listens to the item's Changed
 * event and closes itself on a status change or once the item is finished. Acknowledging sends a
 * commit to the state service only while the item is still rejected and unfinished, then closes
 * the dialog.
 */
using System.Threading.Tasks;
using Dorroza.State;
using Dorroza.State.Services;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Stations.Make.Dialogs
{
    public partial class ItemRejectedDialog
    {
        [CascadingParameter]
        private IMudDialogInstance MudDialog { get; set; }

        [Parameter]
        public IMakeItem MakeItem { get; set; }

        [Inject]
        private IStateService StateService { get; set; }

        [Inject]
        private Settings.ISettingsService SettingsService { get; set; }

        private ViewModel _viewModel = new ViewModel();

        protected override void OnParametersSet()
        {
            FillViewModel();
        }

        protected override void OnInitialized()
        {
            // Paired with the removal in Dispose; otherwise the item would keep a reference to
            // this dialog after it closes.
            MakeItem.Changed += OnMakeItemChanged;
        }

        public void Dispose()
        {
            MakeItem.Changed -= OnMakeItemChanged;
        }

        private void OnMakeItemChanged(IMakeItem makeItem, MakeItemChangeType change)
        {
            if (change == MakeItemChangeType.Status || MakeItem.IsFinished)
            {
                // The event may be raised off the component's dispatcher, so the close is
                // marshalled through InvokeAsync.
                InvokeAsync(() => MudDialog.Close());
            }
        }

        public void FillViewModel()
        {
            // When an id is null or its lookup returns null, the matching view model field keeps
            // its previous value, which is null on the first fill.
            if (MakeItem.OrderItem.OrderItemReview.RejectingStation != null)
            {
                var expoStation = SettingsService.GetStation(
                    MakeItem.OrderItem.OrderItemReview.RejectingStation.Value, true);

                if (expoStation != null)
                {
                    _viewModel.ExpoStationName = expoStation.Name;
                }
            }

            if (MakeItem.OrderItem.OrderItemReview.Reason != null)
            {
                var reason = SettingsService.GetReason(
                    MakeItem.OrderItem.OrderItemReview.Reason.Value, true);

                if (reason != null)
                {
                    _viewModel.Reason = reason.Name;
                }
            }
        }

        private class ViewModel
        {
            public string ExpoStationName { get; set; }

            public string Reason { get; set; }
        }

        private async Task AcknowledgeRejectedMakeItemAsync()
        {
            // If the item already changed state, nothing is committed, but the dialog still closes
            // below.
            if (MakeItem.IsRejected && !MakeItem.IsFinished)
            {
                var commitObject = new AcknowledgeRejectedMakeItem
                {
                    Item    = MakeItem.Id,
                    Station = MakeItem.Station
                };
                await StateService.AcknowledgeRejectedMakeItemAsync(commitObject);
            }
            MudDialog.Close();
        }
    }
}
