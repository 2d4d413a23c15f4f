using Dorroza.Shell.TemporarySettings.PanelControls;
using Dorroza.Shell.Models;
using Dorroza.Ordering;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Dorroza.Shell.Views.Bases;
using System;
using Dorroza.Shell.Services.UI;
using Dorroza.Ordering.State;

namespace Dorroza.Shell.Views.Components.PanelControls
{
    /// <summary>
    /// The PartyQueueComponent is for Panels displaying Parties in a Queue.
    /// </summary>
    public partial class PartyQueueComponent
    {
        private Dorroza.Ordering.State.IQueue? _queue = null;
        private Guid _queueId;

        /// <summary>
        /// The list of party's in the queue to be displayed.
        /// </summary>
        public List<QueuePartyView>? Items { get; set; } = null;

        /// <summary>
        /// The Panel Button Settings.
        /// </summary>
        [Parameter]
        public PartyQueue Settings { get; set; } = null!;

        public string ContainerStyle => GetContainerStyle(Settings);

        [Inject]
        private IOrderingStateLoader StateLoader { get; set; } = null!;

        // When the settings change, then update the UI.
        protected override void OnParametersSet()
        {
            base.OnParametersSet();

            Initialize();
        }

        public void Initialize()
        {
            // Removed before adding so repeated parameter sets keep a single subscription.
            StateLoader.StateLoaded -= StateLoader_StateLoaded;
            StateLoader.StateLoaded += StateLoader_StateLoaded;

            // the queue shown is the first configured queue.
            _queueId = SettingsService.GetQueues().First().Id;

            LoadQueue();
        }

        // Removes the handlers so a disposed component is no longer kept or reloaded.
        public override void Dispose()
        {
            StateLoader.StateLoaded -= StateLoader_StateLoaded;
            if (_queue != null)
                _queue.QueueChanged -= QueueChangedHandler;

            base.Dispose();
        }

        protected override async Task OnPartyChangedAsync()
        {
            // update the colors of the buttons that are open on the POS.
            SetSelected();

            await InvokeAsync(StateHasChanged);

            await base.OnPartyChangedAsync();
        }

        // load all open parties from ops into the list
        private void LoadParties()
        {
            // Items becomes an empty list even when the queue is null, so the view shows the
            // no-orders message rather than not-found once loading has run.
            Items = new List<QueuePartyView>();

            if (_queue != null)
            {
                foreach (var queueParty in _queue.Parties)
                {
                    var party = OrderingState.GetParty(queueParty.PartyId);

                    // Parties unknown to the ordering state or already closed get no button.
                    if (party == null || party.IsClosed)
                        continue;

                    QueuePartyView view = new QueuePartyView
                    {
                        PartyId = queueParty.PartyId,
                        Name = queueParty.Name,
                        Selected = false,
                        Color = MudBlazor.Color.Default
                    };

                    this.Items.Add(view);
                }
            }

            // Selection is applied after the rebuild because new views start unselected.
            SetSelected();
        }

        // Updates a QueuePartyView in the list.
        private void UpdateParty(Dorroza.Ordering.State.IQueueParty party)
        {
            if (this.Items != null)
            {
                foreach (var i in this.Items)
                {
                    if (party.PartyId == i.PartyId)
                    {
                        i.Name = party.Name;
                    }
                }
            }
        }

        // Adds a new QueuePartyView to the list.
        private void AddParty(Dorroza.Ordering.State.IQueueParty party)
        {
            // Does nothing until LoadParties has created the list; added parties are not checked
            // for closed state or duplicates.
            if (this.Items != null)
            {
                QueuePartyView view = new QueuePartyView
                {
                    PartyId = party.PartyId,
                    Name = party.Name,
                    Selected = false,
                    Color = MudBlazor.Color.Default
                };
                // The new view stays unselected until the next party change calls SetSelected.
                this.Items.Add(view);
            }
        }

        // load the queue into the items list.
        private void LoadQueue()
        {
            // Unhooks the previous queue first so a reload does not leave the handler attached to
            // a stale queue.
            if (_queue != null)
                _queue.QueueChanged -= QueueChangedHandler;

            // If the queue is not found, Items keeps its previous contents.
            _queue = OrderingState.GetQueue(_queueId);

            if (_queue != null)
            {
                // when the queue changes in ops then update the items list.
                _queue.QueueChanged += QueueChangedHandler;

                // then load the parties from the queue.
                LoadParties();
            }
        }

        // Removes a QueuePartyView from the list.
        private void RemoveParty(Dorroza.Ordering.State.IQueueParty party)
        {
            if (this.Items != null)
            {
                // Only the first view with a matching id is removed.
                var item = Items.Where(i => i.PartyId == party.PartyId).FirstOrDefault();
                if (item != null)
                {
                    this.Items.Remove(item);
                }
            }
        }

        private void QueueChangedHandler(object? sender, QueueChangedEventArgs e)
        {
            // Change types not listed here are ignored.
            switch (e.Type)
            {
                case QueueChangeType.Add:
                    {
                        AddParty(e.Party);
                        InvokeAsync(StateHasChanged);
                        break;
                    }
                case QueueChangeType.Remove:
                    {
                        RemoveParty(e.Party);
                        InvokeAsync(StateHasChanged);
                        break;
                    }
                case QueueChangeType.Update:
                    {
                        UpdateParty(e.Party);
                        InvokeAsync(StateHasChanged);
                        break;
                    }
            }
        }

        /// <summary>
        /// The handler for when a parties button is clicked.
        /// </summary>
        /// <param name="selectedParty">The button view model.</param>
        public async Task SetSelectedPartyAsync(QueuePartyView selectedParty)
        {
            // Set the current party to what the user selected.
            await this.UserService.SetCurrentPartyAsync(selectedParty?.PartyId);

            // The change events trigger UI update in OnPartyChangedAsync().
        }

        // Update the button colors where the party is open.
        private void SetSelected()
        {
            if (this.Items != null)
            {
                foreach (var view in this.Items)
                {
                    // Exactly the view whose id matches the current party is highlighted; with no
                    // current party none is.
                    if (UserState.CurrentParty?.Id == view.PartyId)
                    {
                        view.Selected = true;
                        view.Color = Color.Primary;
                    }
                    else
                    {
                        view.Selected = false;
                        view.Color = Color.Default;
                    }
                }
            }

            InvokeAsync(StateHasChanged);
        }

        private void StateLoader_StateLoaded(object? sender, State.Services.StateLoadEventArgs e)
        {
            // Only reloads rebuild the list; the first load is covered by Initialize.
            if (e.IsReload)
            {
                LoadQueue();
            }
        }
    }
}
