/*
 * Shows the open parties of one ordering queue in a dialog, filtered by a search text, and lets
 * the user make one of them current or switch to another queue. The queue id comes from
 * OrderingUIState. LoadQueue subscribes to that queue's QueueChanged event and fills QueueParties
 * through LoadParties. Queue changes and state reloads rebuild the list, and Dispose removes both
 * handlers.
 */
using Dorroza.Ordering;
using Dorroza.Ordering.Settings.Site;
using Queue = Dorroza.Ordering.Settings.Site.Queue;
using Dorroza.Ordering.State;
using Dorroza.Ordering.User;
using Dorroza.Shell.Models;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.UI;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dorroza.Shell.Views.Components.PartyNavigator
{
    public partial class QueueDialogComponent: Bases.BaseComponent, IDisposable
    {
        /// <summary>
        /// The dialog host cascades the instance; Close calls go to whichever instance is set
        /// when the dialog runs.
        /// </summary>
        [CascadingParameter] IMudDialogInstance MudDialog { get; set; } = null!;

        [Inject] public IOrderingState OrderingState { get; set; }
        [Inject] public IUserOrderingService UserService { get; set; }
        [Inject] public IOrderingUIState OrderingUIState { get; set; }
        [Inject] private IOrderingStateLoader StateLoader { get; set; }
        [Inject] public IInputDialogService InputDialogService { get; set; }
        /// <summary>
        /// This is the queue whose QueueChanged event the component is subscribed to. It is null
        /// when OrderingState has no queue for _queueId.
        /// </summary>
        private IQueue _queue;
        private Guid _queueId;
        public List<QueuePartyView> QueueParties { get; set; } = new();
        /// <summary>
        /// This counts every party in the queue, including closed, missing and search-filtered
        /// ones, so it can exceed QueueParties.Count.
        /// </summary>
        public int PartyCount { get; set; }
        public string Search { get; set; } = "";

        protected override void OnParametersSet()
        {
            base.OnParametersSet();
            // This runs on every parameter set, so the handler is removed before it is added and
            // only one StateLoaded subscription remains.
            StateLoader.StateLoaded -= StateLoader_StateLoaded;
            StateLoader.StateLoaded += StateLoader_StateLoaded; ;
            // PartyQueueId is nullable, so it must hold a value before the dialog is shown, or
            // Value throws.
            _queueId = (OrderingUIState.PartyQueueId.Value);
            LoadQueue();
        }

        
        private void Done()
        {
            MudDialog.Close(DialogResult.Cancel());
        }

        /// <summary>
        /// A closed dialog is disposed, however it was closed; its handlers go with it, so it no
        /// longer reloads queues on state reloads or queue changes.
        /// </summary>
        public void Dispose()
        {
            StateLoader.StateLoaded -= StateLoader_StateLoaded;
            if (_queue != null) _queue.QueueChanged -= QueueChangedHandler;
        }
        /// <summary>
        /// Only added, removed or updated parties rebuild the list; other change types are ignored.
        /// InvokeAsync routes the re-render through the component's dispatcher, because the event
        /// may be raised outside it.
        /// </summary>
        private void QueueChangedHandler(object sender, QueueChangedEventArgs e)
        {
            switch (e.Type)
            {
                case QueueChangeType.PartAdded:
                case QueueChangeType.PartRemoved:
                case QueueChangeType.PartUpdated:
                    LoadParties();
                    InvokeAsync(StateHasChanged);
                    break;
            }
        }

        /// <summary>
        /// The list is built anew and swapped in whole. Worked case: a queue has 5 parties, one is
        /// closed, one is unknown to OrderingState, and the search text matches 2 of the other 3.
        /// PartyCount is then 5 and QueueParties holds 2.
        /// </summary>
        private void LoadParties()
        {
            var models = new List<QueuePartyView>();
            if (_queue != null)
            {
                PartyCount = _queue.Parties.Count;
                var party = OrderingUIState.GetCurrentPartyView();
                foreach (var queueparty in _queue.Parties)
                {
                    var realparty = OrderingState.GetParty(queueparty.PartyId);
                    if (realparty == null || realparty.IsClosed)
                        continue;
                    
                    if (!string.IsNullOrEmpty(Search))
                    {
                        // The search is a case-insensitive substring match on the queue entry's
                        // name, not on the ordering party's name.
                        if (!queueparty.Name.Contains(Search, StringComparison.OrdinalIgnoreCase))
                            continue;
                    }
                    var model = new QueuePartyView
                    {
                        PartyId = queueparty.PartyId,
                        Name = queueparty.Name,
                        Selected = false,
                        Color = Color.Default,
                        Total = realparty.Orders.Sum(i => i.Total),
                        ItemCount = realparty.Orders.Sum(o => o.Items.Count),
                        OrderCount = realparty.Orders.Count(),
                    };
                    // If there is no current party view, the left side is null, so no entry is
                    // selected.
                    if (party?.Id == model.PartyId)
                    {
                        model.Selected = true;
                        model.Color = Color.Primary;
                    }
                    else
                    {
                        model.Selected = false;
                        model.Color = Color.Default;
                    }
                    models.Add(model);
                }
            }
            QueueParties = models;
        }

        public async Task SelectPartyAsync(QueuePartyView selectedParty)
        {
            await UserService.SetCurrentPartyAsync(selectedParty.PartyId);
            MudDialog.Close(DialogResult.Ok(true));
            // The search is cleared so that the next opening starts unfiltered.
            Search = string.Empty;
        }
        public async Task ChangeQueueAsync()
        {
            var buttons = new List<ButtonChoice>();
            foreach (var tempQueue in SettingsService!.GetQueues())
            {
                buttons.Add(new ButtonChoice
                {
                    Label = tempQueue.Name,
                    Tag = tempQueue
                });
            }
            var result = await InputDialogService.OpenButtonPromptAsync(Resources.PartyNavigator.SelectAQueue, buttons);
            // A null result means no queue was chosen, and the current queue stays as it was.
            if (result == null)
                return;

            // PartyQueueId, _queueId and _queue all move to the chosen queue before its parties
            // are loaded.
            OrderingUIState.PartyQueueId = (result as Queue)!.Id;
            _queueId = (result as Queue)!.Id;
            Search = "";
            LoadQueue();
            // If LoadQueue found no queue, it skipped LoadParties. This call then empties the list
            // instead of leaving the old queue's parties on screen.
            LoadParties();
        }

        private void LoadQueue()
        {
            // The old subscription is dropped first. This way a replaced queue stops notifying,
            // and reloading the same queue never stacks a second handler.
            if (_queue != null) _queue.QueueChanged -= QueueChangedHandler;
            _queue = OrderingState.GetQueue(_queueId);
            if (_queue != null)
            {
                _queue.QueueChanged += QueueChangedHandler;
                LoadParties();
            }
        }
        
        public void SearchChanged()
        {
            LoadParties();
        }

        private void StateLoader_StateLoaded(object sender, State.Services.StateLoadEventArgs e)
        {
            // Only reload events fetch the queue again by id, and the list is rebuilt only if that
            // queue is found.
            if (e.IsReload)
            {
                LoadQueue();
            }
        }
    }
}
