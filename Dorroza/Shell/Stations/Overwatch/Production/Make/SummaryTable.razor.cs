/*
 * Renders the make summary table for one station. It chooses between a closed notice and the
 * queue's count rows based on the station's open flag and the queue's in-progress count.
 * OnInitialized resolves the station and make queue by the Station parameter's number and
 * subscribes to five queue events. Each event hands a ReRender call to one shared debouncer, and
 * Dispose unsubscribes the same handlers before disposing it.
 */
using Station = Dorroza.Settings.Site.Station;
using Dorroza.Settings.Site;
using Dorroza.State;
using Dorroza.Threading;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Dorroza.Shell.Stations.Overwatch.Production.Make
{
    public class SummaryTable : Components.BaseComponent
    {
        private IDebouncer _debouncer;

        /// <summary>
        /// Both fields are set in OnInitialized, which Blazor runs before the first render that
        /// reads them; the Station parameter must therefore be supplied by then.
        /// </summary>
        private IStation _station;
        private IMakeQueue _queue;

        [Inject]
        private IDebouncerFactory DebouncerFactory { get; set; }

        [Parameter]
        public int Height { get; set; }

        [Parameter]
        public Station Station { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<MudBlazor.MudSimpleTable>(0);
            __builder.AddComponentParameter(1, "Dense", true);
            __builder.AddComponentParameter(2, "FixedHeader", true);
            // Height is in pixels; for example, 400 gives "height:400px;". FixedHeader keeps the
            // table head pinned while the body scrolls within that height.
            __builder.AddComponentParameter(3, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>($"height:{Height}px;"));
            __builder.AddAttribute(4, "ChildContent", (RenderFragment)((__builder2) => {
                __builder2.OpenElement(5, "tbody");
                // There are three outcomes. Closed with 0 in progress shows only the closed
                // notice. Closed with, say, 2 in progress shows the closing banner above the count
                // rows. Open shows the count rows whatever the in-progress count.
                if (!_station.IsOpen && _queue.InProgressCount == 0)
                {
                    __builder2.OpenComponent<StationClosedHeader>(6);
                    __builder2.CloseComponent();
                }
                else
                {
                    if (!_station.IsOpen)
                    {
                        __builder2.OpenComponent<StationClosingHeader>(7);
                        __builder2.CloseComponent();
                    }
                    // All three count rows receive the same queue instance; only InProgressHeader
                    // also gets the Station parameter.
                    __builder2.OpenComponent<InProgressHeader>(8);
                    __builder2.AddComponentParameter(9, "MakeQueue", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Dorroza.State.IMakeQueue>(_queue));
                    __builder2.AddComponentParameter(10, "Station", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Dorroza.Settings.Site.Station>(Station));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(11, "\n            ");
                    __builder2.OpenComponent<ReleasedHeader>(12);
                    __builder2.AddComponentParameter(13, "MakeQueue", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Dorroza.State.IMakeQueue>(_queue));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(14, "\n            ");
                    __builder2.OpenComponent<BacklogHeader>(15);
                    __builder2.AddComponentParameter(16, "MakeQueue", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Dorroza.State.IMakeQueue>(_queue));
                    __builder2.CloseComponent();
                }
                __builder2.CloseElement();
            }));
            __builder.CloseComponent();
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();

            _debouncer = DebouncerFactory.Create();

            // Station and queue are looked up from the base component's State by the station
            // number, so two tables for the same number read the same underlying data.
            _station = State.GetStation(this.Station.Number);
            _queue = State.GetMakeQueue(Station.Number, true);

            // Every handler added here is removed in Dispose; a handler left attached would keep
            // the queue referencing this component after it is gone.
            _queue.QueueChanged += OnQueueChanged;
            _queue.ItemCanceled += OnDataChanged;
            _queue.ItemFinished += OnDataChanged;
            _queue.ItemReleased += OnDataChanged;
            _queue.ItemStarted += OnDataChanged;
        }

        public override void Dispose()
        {
            // Handlers come off before the debouncer is disposed, so no queue event can reach
            // Debounce on a disposed debouncer.
            _queue.QueueChanged -= OnQueueChanged;
            _queue.ItemCanceled -= OnDataChanged;
            _queue.ItemFinished -= OnDataChanged;
            _queue.ItemReleased -= OnDataChanged;
            _queue.ItemStarted -= OnDataChanged;

            _debouncer.Dispose();
            base.Dispose();
        }

        private void OnQueueChanged(CollectionChangeType changeType, IMakeItem makeItem)
        {
            // Both handlers ignore the event arguments and pass the same 1000 value to the shared
            // debouncer, because each render re-reads every count from the station and queue
            // anyway.
            _debouncer.Debounce(1000, () =>
            {
                ReRender();
            });
        }

        private void OnDataChanged(IMakeItem makeItem)
        {
            // Item-level events take the same path as collection changes, so a start, finish,
            // release or cancel refreshes the counts just as an added or removed item does.
            _debouncer.Debounce(1000, () =>
            {
                ReRender();
            });
        }
    }
}
