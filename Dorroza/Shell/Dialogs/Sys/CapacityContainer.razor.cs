/*
 * Shows one table row per make station, with a button for its base capacity and a button for each
 * capacity schedule that applies today. LoadData reads the stations and schedules from
 * SettingsService and each station's override from State, then turns them into StationModel and
 * ScheduleModel objects that BuildRenderTree draws with MudBlazor. The component listens to three
 * settings events and to the override event of every make station, and each of these reloads the
 * data. Dispose removes the same handlers that OnInitialized adds.
 */
using Dorroza.Settings.Site;
using Dorroza.Shell.Components;
using Dorroza.Shell.Components.Buttons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Dialogs.Sys;

public class CapacityContainer : BaseComponent
{
    /// <summary>
    /// Builds a new view model every time. When firstLoad is true, OnInitialized is the caller and
    /// the first render comes after it anyway, so no re-render is requested. Later calls come from
    /// event handlers that may not run on the render thread, so InvokeAsync is used to queue
    /// StateHasChanged.
    /// </summary>
    private void LoadData(bool firstLoad)
    {
        // Local time is read once per load. ValidToday below stays fixed until LoadData runs
        // again.
        var now = DateTime.Now;
        var today = now.DayOfWeek;

        // Only make stations are shown, and ordering by name sets the row order.
        var stations = SettingsService.GetStations()
            .Where(s => s.Type == StationType.Make)
            .OrderBy(s => s.Name);

        // Ordering by start puts each station's schedule buttons in time order. The query is
        // deferred, so the Where on the next lines runs it again for each station.
        var schedules = SettingsService.GetCapacitySchedules()
            .OrderBy(s => s.Start);

        var viewModel = new List<StationModel>();

        foreach (var station in stations)
        {
            var stationState = State.GetStation(station.Number);
            // ActiveSchedule is null when the station has no capacity override.
            var stationColumn = new StationModel
            {
                Name = station.Name,
                Number = station.Number,
                Capacity = SettingsService.GetCapacityValue(station.Capacity),
                ActiveSchedule = stationState.CapacityOverride?.CapacitySchedule
            };

            var stationSchedules = schedules.Where(s => s.Station == station.Number);
            foreach (var schedule in stationSchedules)
            {
                var scheduleModel = new ScheduleModel()
                {
                    Name = schedule.Name,
                    Number = schedule.Number,
                    Capacity = SettingsService.GetCapacityValue(schedule.Capacity),
                    Start = schedule.Start,
                    End = schedule.End,
                    ValidToday = (today == DayOfWeek.Monday && schedule.Days.HasFlag(Days.Monday)) ||
                                 (today == DayOfWeek.Tuesday && schedule.Days.HasFlag(Days.Tuesday)) ||
                                 (today == DayOfWeek.Wednesday && schedule.Days.HasFlag(Days.Wednesday)) ||
                                 (today == DayOfWeek.Thursday && schedule.Days.HasFlag(Days.Thursday)) ||
                                 (today == DayOfWeek.Friday && schedule.Days.HasFlag(Days.Friday)) ||
                                 (today == DayOfWeek.Saturday && schedule.Days.HasFlag(Days.Saturday)) ||
                                 (today == DayOfWeek.Sunday && schedule.Days.HasFlag(Days.Sunday))
                };
                stationColumn.Schedules.Add(scheduleModel);
            }

            viewModel.Add(stationColumn);
        }

        // The finished list replaces the field in one assignment, so a render sees either the
        // whole old list or the whole new one.
        _viewModel = viewModel;

        if (!firstLoad)
            InvokeAsync(StateHasChanged);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // With no make stations, a centred warning is shown and the table is skipped.
        if (_viewModel.Count == 0)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", "text-align: center;");
            builder.OpenComponent<MudAlert>(2);
            builder.AddComponentParameter(3, "Severity", Severity.Warning);
            builder.AddComponentParameter(4, "Variant", Variant.Outlined);
            builder.AddComponentParameter(5, "Style", "margin: 80px 100px;");
            builder.AddComponentParameter(6, "ContentAlignment", HorizontalAlignment.Center);
            builder.AddComponentParameter(7, "Class", "d-inline-flex");
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(9, Resources.NoMakeStationsFound);
            }));
            builder.CloseComponent();
            builder.CloseElement();
            return;
        }

        builder.OpenComponent<MudPaper>(10);
        builder.AddComponentParameter(11, "Elevation", 0);
        builder.AddComponentParameter(12, "Outlined", true);
        builder.AddComponentParameter(13, "Class", "px-4");
        builder.AddAttribute(14, "ChildContent", (RenderFragment)RenderTable);
        builder.CloseComponent();
    }

    private void RenderTable(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTable<StationModel>>(15);
        builder.AddComponentParameter(16, "Items", _viewModel);
        builder.AddComponentParameter(17, "Elevation", 0);
        // The table calls this fragment for each StationModel in Items to build that row.
        builder.AddComponentParameter(18, "RowTemplate",
            (RenderFragment<StationModel>)(station => row => RenderStationRow(row, station)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Fills two cells: the station name in bold, and a horizontal stack of capacity buttons.
    /// </summary>
    private static void RenderStationRow(RenderTreeBuilder builder, StationModel station)
    {
        builder.OpenComponent<MudTd>(19);
        builder.AddAttribute(20, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenElement(21, "b");
            cell.AddContent(22, station.Name);
            cell.CloseElement();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(24);
        builder.AddAttribute(25, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<MudStack>(26);
            cell.AddComponentParameter(27, "Row", true);
            cell.AddComponentParameter(28, "AlignItems", (AlignItems?)AlignItems.Center);
            cell.AddComponentParameter(29, "Spacing", 2);
            cell.AddAttribute(30, "ChildContent", (RenderFragment)(stack => RenderCapacityButtons(stack, station)));
            cell.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// The base capacity button is enabled only when no schedule override is active. A schedule
    /// button is enabled only when its number equals ActiveSchedule. For example, if ActiveSchedule
    /// is 3, the base button is disabled and only schedule 3 is enabled. If schedule 3 is not valid
    /// today, no button is enabled.
    /// </summary>
    private static void RenderCapacityButtons(RenderTreeBuilder builder, StationModel station)
    {
        builder.OpenComponent<CapacityButton>(31);
        builder.AddComponentParameter(32, "Capacity", station.Capacity);
        builder.AddComponentParameter(33, "Enabled", !station.ActiveSchedule.HasValue);
        builder.CloseComponent();

        foreach (var schedule in station.Schedules.Where(s => s.ValidToday))
        {
            builder.OpenComponent<CapacityButton>(34);
            builder.AddComponentParameter(35, "Capacity", schedule.Capacity);
            builder.AddComponentParameter(36, "Start", (TimeOnly?)schedule.Start);
            builder.AddComponentParameter(37, "End", (TimeOnly?)schedule.End);
            builder.AddComponentParameter(38, "Enabled", station.ActiveSchedule == schedule.Number);
            builder.CloseComponent();
        }
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // All three settings events share one handler, which reloads the whole view.
        SettingsService.CapacityChanged += OnSettingsChanged;
        SettingsService.CapacityScheduleChanged += OnSettingsChanged;
        SettingsService.StationChanged += OnSettingsChanged;
        SubscribeToStationChanges();
        LoadData(true);
    }

    /// <summary>
    /// Attaches to the override event of each station that is currently a make station, so that
    /// applying or clearing an override refreshes its row.
    /// </summary>
    private void SubscribeToStationChanges()
    {
        var stations = SettingsService.GetStations()
            .Where(s => s.Type == StationType.Make);

        foreach (var station in stations)
        {
            State.GetStation(station.Number).CapacityOverrideChanged += OnCapacityOverrideChanged;
        }
    }

    private void UnsubscribeFromStationChanges()
    {
        var stations = SettingsService.GetStations()
            .Where(s => s.Type == StationType.Make);

        foreach (var station in stations)
        {
            State.GetStation(station.Number).CapacityOverrideChanged -= OnCapacityOverrideChanged;
        }
    }

    /// <summary>
    /// A settings change can add make stations, so the handlers are attached again. They are
    /// removed first so that a station already hooked doesn't get a second handler and reload
    /// twice. The full view is rebuilt no matter which number changed.
    /// </summary>
    private void OnSettingsChanged(int number)
    {
        UnsubscribeFromStationChanges();
        SubscribeToStationChanges();
        LoadData(false);
    }

    private void OnCapacityOverrideChanged()
    {
        LoadData(false);
    }

    /// <summary>
    /// The settings service and station state can outlive this component. Removing the handlers
    /// stops them from holding the component and calling LoadData after it is disposed.
    /// </summary>
    public override void Dispose()
    {
        SettingsService.CapacityChanged -= OnSettingsChanged;
        SettingsService.CapacityScheduleChanged -= OnSettingsChanged;
        SettingsService.StationChanged -= OnSettingsChanged;
        UnsubscribeFromStationChanges();

        base.Dispose();
    }

    /// <summary>
    /// Starts empty so that a render before LoadData shows the warning instead of failing.
    /// </summary>
    private List<StationModel> _viewModel = [];

    private static readonly TimeOnly DefaultColumnStart = new(0, 0);

    private class ScheduleModel
    {
        public string Name { get; set; } = "";
        public int Number { get; set; }
        public int? Capacity { get; set; }
        public TimeOnly Start { get; set; }
        public TimeOnly End { get; set; }
        public bool ValidToday { get; set; }
    }

    private class StationModel
    {
        public string Name { get; set; } = "";
        public int Number { get; set; }
        public int? Capacity { get; set; }
        /// <summary>
        /// Matches the Number of one of the station's ScheduleModel entries, or is null when no
        /// override is set.
        /// </summary>
        public int? ActiveSchedule { get; set; }
        public List<ScheduleModel> Schedules { get; set; } = [];
    }
}
