/*
 * Base Blazor component that mirrors the current order and party views from the ordering UI state
 * and lets subclasses react through four overridable async hooks. On its first parameter set it
 * reads both views and subscribes to four events, and Dispose unsubscribes them. Each event
 * handler takes a ticket from a shared counter and waits until earlier tickets have been served
 * and no handler is still processing. As a result, events run one at a time, in the order they
 * arrive. A failure sets the Error state, is logged and is shown in an error dialog.
 */
using Dorroza.Ordering;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;
using Dorroza.Ordering.State;
using Dorroza.Ordering.User;
using Dorroza.Shell.Models;
using Dorroza.Shell.Models.OrderViews;
using Dorroza.Shell.Services.UI;
using CurrentOrderChangedEventArgs = Dorroza.Shell.Services.UI.CurrentOrderChangedEventArgs;
using CurrentPartyChangedEventArgs = Dorroza.Shell.Services.UI.CurrentPartyChangedEventArgs;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Views.Bases
{
    public class BaseOrderingComponent : BaseComponent, IHandleEvent, IDisposable
    {
        [Inject]
        public IOrderingUIState OrderingUIState { get; set; } = default!;
        [Inject]
        public IOrderingState OrderingState { get; set; } = default!;
        [Inject]
        public IOrderingService OrderingService { get; set; } = default!;
        [Inject]
        public IUserOrderingService UserService { get; set; } = default!;
        [Inject]
        public IUserOrderingState UserState { get; set; } = default!;

        public OrderView? Order { get; private set; }
        public PartyView? Party { get; private set; }
        /// <summary>
        /// queuedEvents counts the tickets handed out, and servedEvents counts the tickets whose
        /// handler has started; the handler whose ticket equals servedEvents goes next.
        /// </summary>
        private int queuedEvents = 0;
        private int servedEvents = 0;

        /// <summary>
        /// Counts the renders that have finished, including the first.
        /// </summary>
        protected int renderCount = 0;
        /// <summary>
        /// Prevents a second subscription, because OnParametersSet runs on every parameter change,
        /// and tells Dispose whether there is anything to unsubscribe.
        /// </summary>
        protected bool eventsSubscribed = false;

        protected override void OnAfterRender(bool firstRender)
        {
            renderCount++;
        }

        /// <summary>
        /// Order and Party are read again from the UI state on every parameter set, which replaces
        /// any value an event handler set earlier.
        /// </summary>
        protected override void OnParametersSet()
        {
            Order = OrderingUIState.GetCurrentOrderView();
            Party = OrderingUIState.GetCurrentPartyView();

            if (!eventsSubscribed)
            {
                eventsSubscribed = true;
                OrderingUIState.CurrentOrderChanged += OrderingUIState_CurrentOrderChanged;
                OrderingUIState.CurrentOrderUpdated += OrderingUIState_CurrentOrderUpdated;
                OrderingUIState.CurrentPartyChanged += OrderingUIState_CurrentPartyChanged;
                OrderingUIState.CurrentPartyUpdated += OrderingUIState_CurrentPartyUpdated;
            }
            base.OnParametersSet();
        }

        /// <summary>
        /// Runs as async void, so the code that raises the event does not wait for the handler to
        /// finish.
        /// </summary>
        private async void OrderingUIState_CurrentOrderChanged(object? sender, CurrentOrderChangedEventArgs e)
        {
            // The turn is shared by all four handlers, so events are taken in the order they
            // arrive. Polls every 25 ms until the earlier events are taken and the handler that is
            // running leaves Processing.
            var turn = Interlocked.Increment(ref queuedEvents) - 1;
            // Example: two events arrive together and get tickets 0 and 1. Ticket 1 keeps looping
            // while servedEvents is 0. After ticket 0 raises it to 1, ticket 1 still waits until
            // ticket 0's handler leaves Processing.
            while (turn != servedEvents || State == ComponentState.Processing)
            {
                await Task.Delay(25);
            }
            // Passed on before processing so the next event can wait its turn.
            servedEvents++;

            try
            {
                // Marks the component busy so events arriving meanwhile wait.
                State = ComponentState.Processing;
                Order = e.Order;
                await OnOrderChangedAsync();
                // Rendered is set only on success. The catch sets Error instead, which also
                // releases waiting handlers, because they wait only on Processing.
                State = ComponentState.Rendered;
            }
            catch (Exception ex)
            {
                State = ComponentState.Error;
                Logger.Error(ex, "OnOrderChanged Error");
                // InvokeAsync runs the error prompt through the component's synchronization
                // context.
                await InvokeAsync(() => MessageDialogService.PromptErrorAsync(ex.Message));
            }
        }

        /// <summary>
        /// Uses the same turn logic as the order-changed handler but passes the update type to
        /// OnOrderUpdatedAsync.
        /// </summary>
        private async void OrderingUIState_CurrentOrderUpdated(object? sender, CurrentOrderUpdatedEventArgs e)
        {
            var turn = Interlocked.Increment(ref queuedEvents) - 1;
            while (turn != servedEvents || State == ComponentState.Processing)
            {
                await Task.Delay(25);
            }
            servedEvents++;

            try
            {
                State = ComponentState.Processing;
                Order = e.Order;
                await OnOrderUpdatedAsync(e.Type);
                State = ComponentState.Rendered;
            }
            catch (Exception ex)
            {
                State = ComponentState.Error;
                Logger.Error(ex, "OnOrderUpdated Error");
                await InvokeAsync(() => MessageDialogService.PromptErrorAsync(ex.Message));
            }
        }

        /// <summary>
        /// Uses the same turn logic, setting Party before OnPartyChangedAsync runs.
        /// </summary>
        private async void OrderingUIState_CurrentPartyChanged(object? sender, CurrentPartyChangedEventArgs e)
        {
            var turn = Interlocked.Increment(ref queuedEvents) - 1;
            while (turn != servedEvents || State == ComponentState.Processing)
            {
                await Task.Delay(25);
            }
            servedEvents++;

            try
            {
                State = ComponentState.Processing;
                Party = e.Party;
                await OnPartyChangedAsync();
                State = ComponentState.Rendered;
            }
            catch (Exception ex)
            {
                State = ComponentState.Error;
                Logger.Error(ex, "OnPartyChanged Error");
                await InvokeAsync(() => MessageDialogService.PromptErrorAsync(ex.Message));
            }
        }

        /// <summary>
        /// Uses the same turn logic, passing the party update type to OnPartyUpdatedAsync.
        /// </summary>
        private async void OrderingUIState_CurrentPartyUpdated(object? sender, CurrentPartyUpdatedEventArgs e)
        {
            var turn = Interlocked.Increment(ref queuedEvents) - 1;
            while (turn != servedEvents || State == ComponentState.Processing)
            {
                await Task.Delay(25);
            }
            servedEvents++;

            try
            {
                State = ComponentState.Processing;
                Party = e.Party;
                await OnPartyUpdatedAsync(e.Type);
                State = ComponentState.Rendered;
            }
            catch (Exception ex)
            {
                State = ComponentState.Error;
                Logger.Error(ex, "OnPartyUpdated Error");
                await InvokeAsync(() => MessageDialogService.PromptErrorAsync(ex.Message));
            }
        }

        /// <summary>
        /// The default hooks do nothing. When an override runs, Order or Party already holds the
        /// value from the event.
        /// </summary>
        protected virtual async Task OnOrderChangedAsync()
        {
            await Task.Delay(0);
        }

        protected virtual async Task OnOrderUpdatedAsync(OrderChangedType type)
        {
            await Task.Delay(0);
        }

        protected virtual async Task OnPartyChangedAsync()
        {
            await Task.Delay(0);
        }

        protected virtual async Task OnPartyUpdatedAsync(PartyChangedType type)
        {
            await Task.Delay(0);
        }

        /// <summary>
        /// Invokes the callback without Blazor's automatic re-render after each UI event, so
        /// derived components must request renders themselves.
        /// </summary>
        Task IHandleEvent.HandleEventAsync(EventCallbackWorkItem callback, object? arg) => callback.InvokeAsync(arg);

        /// <summary>
        /// Unsubscribes only when subscribed, so a second call does nothing.
        /// </summary>
        public virtual void Dispose()
        {
            if (eventsSubscribed)
            {
                eventsSubscribed = false;
                OrderingUIState.CurrentOrderChanged -= OrderingUIState_CurrentOrderChanged;
                OrderingUIState.CurrentOrderUpdated -= OrderingUIState_CurrentOrderUpdated;
                OrderingUIState.CurrentPartyChanged -= OrderingUIState_CurrentPartyChanged;
                OrderingUIState.CurrentPartyUpdated -= OrderingUIState_CurrentPartyUpdated;
            }
        }
    }
}
