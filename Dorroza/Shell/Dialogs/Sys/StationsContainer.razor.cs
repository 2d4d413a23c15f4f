/*
 * Builds and keeps current a list of per-station summary rows for a Blazor component. LoadData
 * reads enabled, non-virtual stations from settings, joins each with its runtime open state and
 * its Expo, Make or Fulfillment queue counts, and returns rows that are stored in ViewModel.
 * OnInitialized subscribes to open-state, queue, item and settings events, and every handler sends
 * a 500 ms Debounce request for Reload through one shared debouncer; Dispose detaches the same
 * handlers. While the full-screen timing dialog is open, Reload does nothing, and closing the
 * dialog triggers one reload.
 */
using Station = Dorroza.Settings.Site.Station;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorroza.Shell.Handlers;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Dorroza.Settings.Site;
using Dorroza.State;
using Dorroza.Threading;
using Dorroza.Shell.Components;

namespace Dorroza.Shell.Dialogs.Sys
{
    public partial class StationsContainer : BaseComponent
    {
        [Inject] private IOpenStationHandler OpenStationHandler { get; set; }
        [Inject] private ICloseStationHandler CloseStationHandler { get; set; }
        [Inject] private IDialogService DialogService { get; set; }
        [Inject] private IDebouncerFactory DebouncerFactory { get; set; }

        /// <summary>
        /// Starts empty so the markup has a list before OnInitialized assigns LoadData's result;
        /// each reload replaces the whole list rather than editing rows.
        /// </summary>
        private List<StationSummary> ViewModel = new List<StationSummary>();
        /// <summary>
        /// Non-null only while the timing dialog is shown; Reload checks it and skips refreshing
        /// during that time.
        /// </summary>
        private IDialogReference _timingDetailsDialogReference;
        /// <summary>
        /// Created in OnInitialized and disposed in Dispose; every event handler schedules Reload
        /// through this one instance, so events from all stations share one debounce.
        /// </summary>
        private IDebouncer _debouncer;

        /// <summary>
        /// Builds a new list on each call and does not touch ViewModel itself; callers assign the
        /// result. Stations come out sorted by name, with disabled and virtual stations left out.
        /// </summary>
        internal List<StationSummary> LoadData()
        {
            List<StationSummary> viewModel = new List<StationSummary>();

            List<Station> stations = SettingsService.GetStations()
                .Where(i => !i.Disabled && !i.IsVirtual)
                .OrderBy(i => i.Name)
                .ToList();

            foreach (Station station in stations)
            {
                // ThisStation flags the row whose station number matches the station this client
                // is running as.
                StationSummary listItem = new StationSummary()
                    {
                        Name = station.Name,
                        Number = station.Number,
                        ThisStation = station.Number == CurrentStation.Settings.Number
                    };

                // When no runtime state exists, IsOpen keeps its default of true, CanClose stays
                // false and no reroute name is set.
                IStation stationInfo = State.GetStation(station.Number);

                if (stationInfo != null)
                {
                    listItem.IsOpen = stationInfo.IsOpen;
                    listItem.CanClose = this.GetCanClose(stationInfo);

                    if (!stationInfo.IsOpen)
                    {
                        // A reroute name is shown only for closed stations; if the reroute target
                        // has no settings entry, RerouteName stays null.
                        if (stationInfo.RerouteStation != null)
                        {
                            Station rerouteStation = SettingsService.GetStation(stationInfo.RerouteStation.Value, false);

                            if (rerouteStation != null)
                            {
                                listItem.RerouteName = rerouteStation.Name;
                            }
                        }
                    }
                }

                if (station.Type == StationType.Expo)
                {
                    IExpoQueue queue = State.GetExpoQueue(station.Number, true);

                    if (queue != null)
                    {
                        IReadOnlyList<IExpoOrder> items = queue.GetOrders();

                        // Expo buckets: Backlog is pending and not yet released, Released is
                        // pending, released and not started. With three pending orders of which
                        // one is released and not started, Backlog is 2 and Released is 1.
                        listItem.Backlog = items.Count(i => !i.IsReleased && i.Status == Status.Pending);
                        listItem.Released = items.Count(i => i.IsReleased && !i.IsStarted && i.Status == Status.Pending);
                        listItem.InProgress = items.Count(i => i.Status == Status.InProgress);
                        listItem.Finished = items.Count(i => i.Status == Status.Finished);
                    }
                }
                else if (station.Type == StationType.Make)
                {
                    IMakeQueue queue = State.GetMakeQueue(station.Number, true);

                    if (queue != null)
                    {
                        queue.GetItems();

                        // BacklogCount includes released items, so the released ones are
                        // subtracted out: BacklogCount 7 with ReleasedCount 3 shows Backlog 4 and
                        // Released 3.
                        listItem.Backlog = queue.BacklogCount - queue.ReleasedCount;
                        listItem.Released = queue.ReleasedCount;
                        listItem.InProgress = queue.InProgressCount;
                        listItem.Finished = queue.FinishedCount;
                    }
                }
                else if (station.Type == StationType.Fulfillment)
                {
                    IFulfillmentQueue queue = State.GetFulfillmentQueue(station.Number, true);

                    if (queue != null)
                    {
                        IReadOnlyList<IFulfillmentOrder> items = queue.GetOrders();

                        // Unfulfilled orders are bucketed by their parent order's released and
                        // started flags; any fulfilled order counts as Finished whatever those
                        // flags say.
                        listItem.Backlog = items.Count(i => !i.IsFulfilled && i.Order.IsReleased == false);
                        listItem.Released = items.Count(i => !i.IsFulfilled && i.Order.IsReleased == true && i.Order.IsStarted == false);
                        listItem.InProgress = items.Count(i => !i.IsFulfilled && i.Order.IsStarted == true);
                        listItem.Finished = items.Count(i => i.IsFulfilled);
                    }
                }

                viewModel.Add(listItem);
            }

            return viewModel;
        }

        /// <summary>
        /// Returns true if at least one other enabled station of the same type is open or has no
        /// runtime state; returns false when this is the only enabled station of its type or every
        /// other one is closed. With two Make stations and the other one closed, the result is
        /// false.
        /// </summary>
        private bool GetCanClose(IStation station)
        {
            Station stationSettings = SettingsService.GetStation(station.Number, false);

            // Unlike LoadData, virtual stations are not filtered out here, only disabled ones.
            foreach (Station setting in SettingsService.GetStations().Where(i => i.Type == stationSettings.Type && i.Number != station.Number).Where(i => !i.Disabled))
            {
                IStation stationInfo = State.GetStation(setting.Number);

                // A station with no runtime state is treated the same as an open one.
                if (stationInfo == null || stationInfo.IsOpen)
                {
                    return true;
                }
            }

            return false;
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Must exist before any subscription below, because every handler calls it.
            _debouncer = DebouncerFactory.Create();

            // Subscribes for every configured station, including disabled and virtual ones that
            // LoadData does not list.
            foreach (Station station in SettingsService.GetStations())
            {
                IStation stationInfo = State.GetStation(station.Number);

                if (stationInfo != null)
                {
                    stationInfo.IsOpenChanged += IsOpenChanged;
                }

                if (station.Type == StationType.Expo)
                {
                    IExpoQueue queue = State.GetExpoQueue(station.Number, true);

                    if (queue != null)
                    {
                        queue.QueueChanged += ExpoQueueChanged;
                        queue.OrderReleased += ExpoQueueOrderReleased;
                        queue.OrderStatusChanged += ExpoQueueOrderStatusChanged;
                    }
                }
                else if (station.Type == StationType.Make)
                {
                    IMakeQueue queue = State.GetMakeQueue(station.Number, true);

                    if (queue != null)
                    {
                        queue.QueueChanged += MakeQueueChanged;
                        queue.ItemStatusChanged += MakeQueueItemStatusChanged;
                        queue.ItemCanceled += MakeQueueItemCanceled;

                        // Each make item raises its own Changed event; items already queued are
                        // attached here, and later additions are attached in MakeQueueChanged.
                        queue.GetItems().ToList().ForEach(i => { i.Changed += MakeItemChanged; });
                    }
                }
                else if (station.Type == StationType.Fulfillment)
                {
                    IFulfillmentQueue queue = State.GetFulfillmentQueue(station.Number, true);

                    if (queue != null)
                    {
                        queue.QueueChanged += FulfillmentQueueChanged;
                        queue.OrderStatusChanged += FulfillmentQueueOrderStatusChanged;
                    }
                }
            }

            SettingsService.StationChanged += OnStationChanged;
            SettingsService.SystemSettingsChanged += OnSystemSettingsChanged;

            // The first load runs directly instead of through the debouncer, so the rows are
            // filled on first render.
            ViewModel = LoadData();
        }

        public override void Dispose()
        {
            // Repeats the lookups from OnInitialized to detach the same handlers from the same
            // state and queue objects.
            foreach (Station station in SettingsService.GetStations())
            {
                IStation stationInfo = State.GetStation(station.Number);

                if (stationInfo != null)
                {
                    stationInfo.IsOpenChanged -= IsOpenChanged;
                }

                if (station.Type == StationType.Expo)
                {
                    IExpoQueue queue = State.GetExpoQueue(station.Number, true);

                    if (queue != null)
                    {
                        queue.QueueChanged -= ExpoQueueChanged;
                        queue.OrderReleased -= ExpoQueueOrderReleased;
                        queue.OrderStatusChanged -= ExpoQueueOrderStatusChanged;
                    }
                }
                else if (station.Type == StationType.Make)
                {
                    IMakeQueue queue = State.GetMakeQueue(station.Number, true);

                    if (queue != null)
                    {
                        queue.QueueChanged -= MakeQueueChanged;
                        queue.ItemStatusChanged -= MakeQueueItemStatusChanged;
                        queue.ItemCanceled -= MakeQueueItemCanceled;

                        // Detaches MakeItemChanged from the items currently in the queue.
                        queue.GetItems().ToList().ForEach(i => { i.Changed -= MakeItemChanged; });
                    }
                }
                else if (station.Type == StationType.Fulfillment)
                {
                    IFulfillmentQueue queue = State.GetFulfillmentQueue(station.Number, true);

                    if (queue != null)
                    {
                        queue.QueueChanged -= FulfillmentQueueChanged;
                        queue.OrderStatusChanged -= FulfillmentQueueOrderStatusChanged;
                    }
                }
            }

            SettingsService.StationChanged -= OnStationChanged;
            SettingsService.SystemSettingsChanged -= OnSystemSettingsChanged;

            // Disposed only after all handlers are detached, since each of them calls the
            // debouncer.
            _debouncer.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// All of these handlers ignore their arguments and just schedule a Reload after 500 ms.
        /// </summary>
        private void OnStationChanged(int number)
        {
            _debouncer.Debounce(500, Reload);
        }

        private void OnSystemSettingsChanged()
        {
            _debouncer.Debounce(500, Reload);
        }

        private void IsOpenChanged(bool value)
        {
            _debouncer.Debounce(500, Reload);
        }

        private void ExpoQueueChanged(CollectionChangeType changeType, IExpoOrder expoOrder)
        {
            _debouncer.Debounce(500, Reload);
        }

        private void ExpoQueueOrderReleased(IExpoOrder expoOrder)
        {
            _debouncer.Debounce(500, Reload);
        }

        private void ExpoQueueOrderStatusChanged(IExpoOrder expoOrder, Status status)
        {
            _debouncer.Debounce(500, Reload);
        }

        private void FulfillmentQueueChanged(CollectionChangeType changeType, IFulfillmentOrder order)
        {
            _debouncer.Debounce(500, Reload);
        }

        private void FulfillmentQueueOrderStatusChanged(IFulfillmentOrder order)
        {
            _debouncer.Debounce(500, Reload);
        }

        private void MakeQueueChanged(CollectionChangeType changeType, IMakeItem makeItem)
        {
            // Keeps per-item subscriptions in step with the queue: added items get MakeItemChanged
            // attached, removed items have it detached, and any other change type only schedules a
            // reload.
            if (changeType == CollectionChangeType.ItemAdded)
            {
                makeItem.Changed += MakeItemChanged;
            }
            else if (changeType == CollectionChangeType.ItemRemoved)
            {
                makeItem.Changed -= MakeItemChanged;
            }

            _debouncer.Debounce(500, Reload);
        }

        private void MakeQueueItemStatusChanged(IMakeItem makeItem, Status status)
        {
            _debouncer.Debounce(500, Reload);
        }

        private void MakeQueueItemCanceled(IMakeItem makeItem)
        {
            _debouncer.Debounce(500, Reload);
        }

        private void MakeItemChanged(IMakeItem makeItem, MakeItemChangeType change)
        {
            _debouncer.Debounce(500, Reload);
        }

        /// <summary>
        /// Zero shows "-" for an open station and an empty cell for a closed one; other values use
        /// the "n0" format, so 1234 becomes "1,234" under en-US culture.
        /// </summary>
        private string FormatCount(int count, bool isOpen)
        {
            if (count == 0)
            {
                return isOpen ? "-" : "";
            }
            else
            {
                return count.ToString("n0");
            }
        }

        private void Reload()
        {
            // Updates that arrive while the timing dialog is open are dropped here;
            // OpenTimingDetailsAsync calls Reload once the dialog closes, so the rows catch up
            // then.
            if (_timingDetailsDialogReference != null)
            {
                return;
            }

            this.ViewModel = this.LoadData();

            // Called after ViewModel is swapped so the markup reads the new list.
            this.ReRender();
        }

        /// <summary>
        /// Opens TimingDetailsDialog full screen with no header or close button, waits for it to
        /// close, then clears the reference and reloads.
        /// </summary>
        private async Task OpenTimingDetailsAsync()
        {
            _timingDetailsDialogReference = await DialogService.ShowAsync<TimingDetailsDialog>(
                string.Empty,
                new DialogParameters(),
                new DialogOptions()
                {
                    CloseButton = false,
                    FullScreen = true,
                    NoHeader = true
                });

            await _timingDetailsDialogReference.Result;

            // Has to be cleared before Reload, or Reload would see a dialog reference and return
            // without refreshing.
            _timingDetailsDialogReference = null;

            this.Reload();
        }

        /// <summary>
        /// One row of the station list; IsOpen defaults to true, so a station without runtime state
        /// shows as open.
        /// </summary>
        internal class StationSummary
        {
            public string Name { get; set; }
            public string RerouteName { get; set; }
            public int Number { get; set; }
            public int Backlog { get; set; }
            public int Released { get; set; }
            public int InProgress { get; set; }
            public bool CanClose { get; set; }
            public int Finished { get; set; }
            public bool IsOpen { get; set; } = true;
            public bool ThisStation { get; set; }
        }
    }
}
