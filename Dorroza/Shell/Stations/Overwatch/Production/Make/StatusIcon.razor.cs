/*
 * Shows a small timer chip for a make item and turns it red once an allowed duration has passed
 * since the item started. When both times are present the started state wins over the released
 * state, and only the started state is timed. After each render, EvaluateDuration asks the
 * injected scheduler to re-render at StartedTime plus Duration. The returned token is the shared
 * state: OnParametersSet cancels and clears it so the next render can reschedule for new values,
 * and Dispose cancels it so no callback reaches a removed component.
 */
using System;
using Microsoft.AspNetCore.Components;
using Dorroza.State;
using Microsoft.Extensions.Logging;
using MudBlazor;
using Microsoft.AspNetCore.Components.Rendering;

namespace Dorroza.Shell.Stations.Overwatch.Production.Make
{
    public class StatusIcon : ComponentBase, IDisposable
    {
        /// <summary>
        /// Token of the pending repaint; null means nothing is scheduled. It stays set after the
        /// repaint fires, which stops further scheduling until parameters change.
        /// </summary>
        private Guid? _token;

        [Inject]
        private IActionScheduler ActionScheduler { get; set; }

        [Parameter]
        public DateTimeOffset? ReleasedTime { get; set; }

        [Parameter]
        public DateTimeOffset? StartedTime { get; set; }

        /// <summary>
        /// Allowed time in seconds, counted from StartedTime; zero or a negative value makes the
        /// item count as elapsed at once.
        /// </summary>
        [Parameter]
        public int Duration { get; set; }

        protected override void OnParametersSet()
        {
            // New parameters may move the deadline, so the pending repaint is dropped and
            // scheduled again after the next render.
            ActionScheduler.Cancel(_token);
            _token = null;
        }

        protected override void OnAfterRender(bool firstRender)
        {
            // Runs after every render, not only the first, because each new parameter set clears
            // the token and the deadline must then be scheduled again.
            EvaluateDuration();
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // An item with both times shows the filled chip whose color reflects the deadline;
            // ReleasedTime is ignored in that case.
            if (StartedTime != null)
            {
                __builder.OpenComponent<MudBlazor.MudChip<string>>(0);
                __builder.AddComponentParameter(1, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(new global::System.Nullable<global::MudBlazor.Size>(global::MudBlazor.Size.Small)));
                __builder.AddComponentParameter(2, "Variant", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(new global::System.Nullable<global::MudBlazor.Variant>(global::MudBlazor.Variant.Filled)));
                __builder.AddComponentParameter(3, "Class", "px-2 ma-0");
                // GetColor is evaluated at render time, so the chip turns red only when something
                // re-renders it after the deadline, which the scheduled callback provides.
                __builder.AddComponentParameter(4, "Color", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(new global::System.Nullable<global::MudBlazor.Color>(GetColor())));
                __builder.AddComponentParameter(5, "Style", "text-align: center;");
                __builder.AddAttribute(6, "ChildContent", (RenderFragment)((__builder2) => {
                    __builder2.OpenComponent<Dorroza.Shell.Components.Display.Timer>(7);
                    __builder2.AddComponentParameter(8, "Start", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<DateTimeOffset>(StartedTime.Value));
                    __builder2.CloseComponent();
                }));
                __builder.CloseComponent();
            }
            else if(ReleasedTime != null)
            {
                // A released but not yet started item gets an outlined chip that is always green
                // and never scheduled; with neither time set, nothing is rendered. The two
                // branches use separate sequence numbers, so moving from released to started
                // replaces the chip rather than updating it in place.
                __builder.OpenComponent<MudBlazor.MudChip<string>>(9);
                __builder.AddComponentParameter(10, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(new global::System.Nullable<global::MudBlazor.Size>(global::MudBlazor.Size.Small)));
                __builder.AddComponentParameter(11, "Variant", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(new global::System.Nullable<global::MudBlazor.Variant>(global::MudBlazor.Variant.Outlined)));
                __builder.AddComponentParameter(12, "Class", "px-2 ma-0");
                __builder.AddComponentParameter(13, "Color", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(new global::System.Nullable<global::MudBlazor.Color>(global::MudBlazor.Color.Success)));
                __builder.AddComponentParameter(14, "Style", "text-align: center;");
                __builder.AddAttribute(15, "ChildContent", (RenderFragment)((__builder2) => {
                    __builder2.OpenComponent<Dorroza.Shell.Components.Display.Timer>(16);
                    __builder2.AddComponentParameter(17, "Start", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<DateTimeOffset>(ReleasedTime.Value));
                    __builder2.CloseComponent();
                }));
                __builder.CloseComponent();
            }
        }
        
        public void Dispose()
        {
            this.ActionScheduler.Cancel(_token);
        }

        private bool DurationElapsed()
        {
            if(StartedTime != null)
            {
                // This check uses <=, while EvaluateDuration schedules only when the end time is
                // strictly after now, so exactly at the deadline the chip is red and nothing is
                // scheduled. Example: started at 10:00:00, Duration 90, now 10:01:30 gives true.
                if(StartedTime.Value.AddSeconds(Duration) <= DateTimeOffset.Now)
                {
                    return true;
                }
            }
            return false;
        }

        private Color GetColor()
        {
            if(DurationElapsed())
            {
                return Color.Error;
            }
            return Color.Success;
        }

        private void EvaluateDuration()
        {
            if(!_token.HasValue)
            {
                if (StartedTime != null)
                {
                    var endTime = StartedTime.Value.AddSeconds(Duration);

                    // A deadline already past needs no callback, because the render that led here
                    // has already drawn the red chip. Example: started at 10:00:00, Duration 90,
                    // rendered at 10:00:30 schedules the repaint for 10:01:30.
                    if (endTime > DateTimeOffset.Now)
                    {
                        // InvokeAsync moves StateHasChanged onto the component's dispatcher,
                        // because the scheduler may run the action from another thread.
                        _token = ActionScheduler.RunAt(
                            endTime, 
                            () => InvokeAsync(StateHasChanged));
                    }
                }
            }
        }
    }
}
