/*
 * Shows one order in a MudBlazor dialog and refreshes it while it is open. On initialization it
 * subscribes one handler to eight order-change events from the injected notifier. The handler
 * compares each change against this order's id and requests a debounced re-render. Dispose removes
 * the same eight subscriptions before base cleanup.
 */
using Dorroza.Communication.Peer;
using Dorroza.Shell.Components;
using Dorroza.State;
using Dorroza.State.Changes;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Dialogs.OrderDetails
{
    public partial class OrderDetailsDialog : BaseComponent, IDisposable
    {
        [CascadingParameter]
        private IMudDialogInstance MudDialog { get; set; }

        /// <summary>
        /// Must be set before any change event arrives, since the handler reads its Id.
        /// </summary>
        [Parameter]
        public IOrder Order { get; set; }

        [Inject]
        private IOrderChangeNotifier OrderChangeNotifier { get; set; }

        [Inject]
        private IDialogService DialogService { get; set; }

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Register for order changes
            OrderChangeNotifier.Canceled += OnOrderUpdated;
            OrderChangeNotifier.Updated += OnOrderUpdated;
            OrderChangeNotifier.Finished += OnOrderUpdated;
            OrderChangeNotifier.Fulfilled += OnOrderUpdated;
            OrderChangeNotifier.Released += OnOrderUpdated;
            OrderChangeNotifier.Ready += OnOrderUpdated;
            OrderChangeNotifier.Started += OnOrderUpdated;
            OrderChangeNotifier.ExpectedFinishTimeChanged += OnOrderUpdated; 
        }

        public override void Dispose()
        {
            // Without these removals the notifier would keep calling into a disposed dialog.
            OrderChangeNotifier.Canceled -= OnOrderUpdated;
            OrderChangeNotifier.Updated -= OnOrderUpdated;
            OrderChangeNotifier.Finished -= OnOrderUpdated;
            OrderChangeNotifier.Fulfilled -= OnOrderUpdated;
            OrderChangeNotifier.Released -= OnOrderUpdated;
            OrderChangeNotifier.Ready -= OnOrderUpdated;
            OrderChangeNotifier.Started -= OnOrderUpdated;
            OrderChangeNotifier.ExpectedFinishTimeChanged -= OnOrderUpdated;
            base.Dispose();
        }

        private void OnOrderUpdated(OrderChange change)
        {
            // Changes to other orders are ignored here, so only this order's events cause a
            // re-render.
            if (change.Order.Id == Order.Id)
            {
                ReRenderDebounced();
            }
        }

        /// <summary>
        /// Closes through the cascaded dialog instance without passing a result.
        /// </summary>
        private void Close() => MudDialog.Close();
    }
}
