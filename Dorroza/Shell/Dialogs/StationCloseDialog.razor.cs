/*
 * Provides a dialog for closing one station: it offers other open stations of the same type as
 * reroute targets and asks whether items in progress at the closing station are included.
 * OnInitialized starts the queue count provider for the station and subscribes to count changes
 * and to the open/closed event of each configured station that has state. Dispose undoes these
 * subscriptions. An open/closed change rebuilds the reroute list, or cancels the dialog if this
 * station closed while no close request of its own is running.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Dorroza.Shell.Components;
using Dorroza.Shell.Providers;
using Dorroza.State.Services;

namespace Dorroza.Shell.Dialogs {
    public partial class StationCloseDialog : BaseComponent {

        public StationCloseDialog() {
        }

        [Parameter]
        public int Station { get; set; }

        [CascadingParameter]
        private IMudDialogInstance MudDialog { get; set; }

        [Inject]
        private IQueueCountProvider QueueCountProvider { get; set; }

        [Inject]
        private IStateService StateService { get; set; }

        protected override void OnInitialized() {
            base.OnInitialized();
            QueueCountProvider.Initialize(Station);
            QueueCountProvider.Changed += QueueCountChanged;
            _inProgressCount = QueueCountProvider.GetInProgress();
            // With nothing in progress, the include choice is preset to true and needs no answer.
            if (_inProgressCount == 0) {
                _includeInProgress = true;
            }
            var stations = SettingsService.GetStations();
            _selectedStationSettings = SettingsService.GetStation(Station);
            foreach (var s in stations) {
                var station = State.GetStation(s.Number);
                if (station != null) {
                    station.IsOpenChanged += IsOpenChanged;
                }
            }
            // Runs after _selectedStationSettings is set, because LoadData filters by its Type.
            LoadData();
        }

        public override void Dispose() {
            QueueCountProvider.Changed -= QueueCountChanged;
            QueueCountProvider.Dispose();
            var stations = SettingsService.GetStations();
            foreach (var s in stations) {
                var station = State.GetStation(s.Number);
                if (station != null) {
                    station.IsOpenChanged -= IsOpenChanged;
                }
            }
            base.Dispose();
        }

        /// <summary>
        /// Keeps stations of the closing station's type, other than itself, that are open or have
        /// no state entry, sorted by name; e.g. closing 1 with 2 closed and 3 stateless lists only
        /// 3.
        /// </summary>
        private void LoadData() {
            var stations = new List<StationSummary>();
            foreach (var s in SettingsService
                .GetStations()
                .Where(i => i.Type == _selectedStationSettings.Type)
                .OrderBy(i => i.Name)) {
                var station = State.GetStation(s.Number);
                if (s.Number != Station && (station == null || station.IsOpen)) {
                    stations.Add(new StationSummary() {
                        Number = s.Number,
                        Name = s.Name
                    });
                }
            }
            _stations = stations;
        }

        private void IsOpenChanged(bool value) {
            // Events may arrive off the renderer's context, so work is marshalled through
            // InvokeAsync; _executing keeps the dialog open while its own close request closes the
            // station.
            InvokeAsync(() => {
                if (StationIsClosed() && !_executing) {
                    Cancel();
                } else {
                    LoadData();
                    ReRender();
                }
            });
        }

        private void QueueCountChanged() {
            var count = QueueCountProvider.GetInProgress();
            // Unchanged counts skip the re-render; a non-zero count clears the choice to null so
            // it must be made again.
            if (count == _inProgressCount) {
                return;
            }
            _inProgressCount = count;
            if (_inProgressCount == 0) {
                _includeInProgress = true;
            } else {
                _includeInProgress = null;
            }
            ReRenderDebounced();
        }

        private bool StationIsClosed() {
            // A station missing from state counts as closed.
            return !(State.GetStation(Station)?.IsOpen ?? false);
        }

        private async Task CloseStationAsync() {
            // Both _rerouteStation and _includeInProgress must hold values here, since .Value
            // throws when either is null.
            _executing = true;
            var info = new CloseStation() {
                Station = Station,
                RerouteStation = _rerouteStation.Value,
                IncludeInProgress = _includeInProgress.Value
            };
            await StateService.CloseStationAsync(info);
            _executing = false;
            MudDialog.Close();
        }

        private void SelectStation(int number) {
            _rerouteStation = number;
        }

        private void Cancel() {
            // Null-conditional because Cancel can run from the open/closed event.
            MudDialog?.Close();
        }

        private void SetIncludeInProgress(bool value) {
            _includeInProgress = value;
            StateHasChanged();
        }

        private class StationSummary {
            public int Number { get; set; }
            public string Name { get; set; }
        }

        private List<StationSummary> _stations = new List<StationSummary>();
        private Dorroza.Settings.Site.Station _selectedStationSettings;
        /// <summary>
        /// Null means the user has not yet chosen.
        /// </summary>
        private bool? _includeInProgress;
        private int? _rerouteStation;
        private bool _executing;
        private int _inProgressCount;
    }
}
