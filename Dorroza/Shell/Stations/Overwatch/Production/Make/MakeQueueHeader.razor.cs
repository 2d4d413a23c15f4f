/*
 * Shows a station's name beside three chips: the measured reaction time with the configured
 * reaction time in its tooltip, the count of waiting make items, and the average make time.
 * OnInitialized builds per-station calculators from Station.Number, so Station must be set before
 * the first render, and a later change of Station does not rebuild them. OnParametersSet computes
 * the timed values and keeps one pending refresh in ActionScheduler, tracked by _token, which
 * repeats the work a minute later and re-renders. The waiting count is not stored and is computed
 * each time the chips render. Dispose cancels the pending refresh.
 */
using Station = Dorroza.Settings.Site.Station;
using Dorroza.Shell.Calculators;
using Dorroza.Shell.Components;
using Dorroza.Shell.Extensions;
using Dorroza.Settings.Site;
using Dorroza.State;
using Dorroza.State.Timing.Stations;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Stations.Overwatch.Production.Make;

public class MakeQueueHeader : BaseComponent
{
    [Inject]
    private IWaitingMakeItemsCalculatorFactory WaitingMakeItemsCalculatorFactory { get; set; }

    [Inject]
    private IAverageMakeTimeCalculatorFactory AverageMakeTimeCalculatorFactory { get; set; }
    
    [Inject]
    private IActionScheduler ActionScheduler { get; set; }

    [Inject]
    private IReactionTimeCalculator ReactionTimeCalculator { get; set; }

    [Parameter] 
    public Station Station { get; set; }
    
    /// <summary>
    /// Created once in OnInitialized for Station.Number and reused by every later computation.
    /// </summary>
    private IAverageMakeTimeCalculator _averageMakeTimeCalculator;
    private IWaitingMakeItemsCalculator _waitingMakeItemsCalculator;
    private IStation _station;
    /// <summary>
    /// Token of the refresh waiting in ActionScheduler. It is null until the first refresh is
    /// scheduled and otherwise holds the last token issued.
    /// </summary>
    private Guid? _token;
    /// <summary>
    /// These values feed the chips and change only when OnParametersSet runs, either from the
    /// framework or from Refresh.
    /// </summary>
    private TimeSpan _reactionTimeSetting;
    private TimeSpan _reactionTime;
    private TimeSpan _makeTime;
    
    protected override void OnInitialized()
    {
        base.OnInitialized();
        
        // Station is dereferenced without a null check, so it must be supplied as a parameter.
        _averageMakeTimeCalculator = AverageMakeTimeCalculatorFactory.Create( Station.Number );
        _waitingMakeItemsCalculator = WaitingMakeItemsCalculatorFactory.Create( Station.Number );
        _station = State.GetStation( Station.Number );
    }
    
    protected override void OnParametersSet()
    {
        // All three values are computed before scheduling, because whether a refresh is scheduled
        // depends on the first two.
        _reactionTime = GetReactionTime();
        _makeTime = GetMakeTime();
        _reactionTimeSetting = GetReactionTimeSetting();
        
        // Cancelling first keeps at most one refresh pending, since this method runs both on every
        // parameter change and from each Refresh.
        ActionScheduler.Cancel( _token );
        // When both times are zero, no refresh is scheduled, so the figures stay as they are until
        // the parameters are set again.
        if ( _reactionTime != TimeSpan.Zero || _makeTime != TimeSpan.Zero )
        {
            // The refresh is scheduled one minute ahead. It recomputes the times, schedules the
            // next refresh when needed, and then re-renders.
            _token = ActionScheduler.RunAt( DateTimeOffset.Now.AddMinutes( 1 ), Refresh );
        }
    }

    /// <summary>
    /// Runs from ActionScheduler. It reuses OnParametersSet to recompute the values and reschedule,
    /// then asks the base component for a debounced re-render so the new values appear.
    /// </summary>
    private void Refresh()
    {
        OnParametersSet();
        ReRenderDebounced();
    }

    /// <summary>
    /// Each refresh schedules the next one, so the pending refresh is cancelled here.
    /// </summary>
    public override void Dispose()
    {
        ActionScheduler.Cancel( _token );
        base.Dispose();
    }

    private TimeSpan GetReactionTimeSetting()
    {
        // Station.ReactionTime is read as seconds. For example, 90 becomes a TimeSpan of one
        // minute thirty seconds.
        return TimeSpan.FromSeconds( Station.ReactionTime );
    }
    private TimeSpan GetMakeTime()
    {
        DateTimeOffset now = DateTimeOffset.Now;
        // The calculator returns whole seconds for the current time, which are converted to a
        // TimeSpan.
        int avgMakeTimeSeconds = _averageMakeTimeCalculator.Calculate( now, 10 );
        return TimeSpan.FromSeconds( avgMakeTimeSeconds );
    }
    
    private TimeSpan GetReactionTime()
    {
        DateTimeOffset now = DateTimeOffset.Now;
        // Unlike the make time, the reaction time comes from one shared calculator that takes the
        // station number on every call.
        int reactionTimeSeconds = ReactionTimeCalculator.Calculate( Station.Number, now, 10 );
        return TimeSpan.FromSeconds( reactionTimeSeconds );
    }
    
    protected override void BuildRenderTree( RenderTreeBuilder builder )
    {
        builder.OpenComponent<MudStack>( 0 );
        builder.AddComponentParameter( 1, "Row", true );
        builder.AddComponentParameter( 2, "Justify", Justify.SpaceBetween );
        builder.AddComponentParameter( 3, "AlignItems", AlignItems.Center );
        builder.AddComponentParameter( 4, "Class", "py-4 px-2" );
        builder.AddComponentParameter( 5, "Style", "width: 100%;" );
        builder.AddComponentParameter( 6, "ChildContent", (RenderFragment)( content =>
        {
            content.OpenComponent<MudText>( 0 );
            content.AddComponentParameter( 1, "Typo", Typo.body1 );
            content.AddComponentParameter( 2, "Class", "ml-2" );
            content.AddComponentParameter( 3, "ChildContent", (RenderFragment)( text =>
            {
                text.OpenElement( 0, "b" );
                // The null-conditional read adds null content, so no name text appears, when
                // Station is null.
                text.AddContent( 1, Station?.Name );
                text.CloseElement();
            } ) );
            content.CloseComponent();

            content.OpenComponent<MudStack>( 4 );
            content.AddComponentParameter( 5, "Row", true );
            content.AddComponentParameter( 6, "Justify", Justify.FlexEnd );
            content.AddComponentParameter( 7, "AlignItems", AlignItems.Center );
            content.AddComponentParameter( 8, "Spacing", 0 );
            // RenderStats is passed as a method group. It reads the fields at render time, so each
            // re-render shows the latest computed values.
            content.AddComponentParameter( 9, "ChildContent", (RenderFragment)RenderStats );
            content.CloseComponent();
        } ) );
        builder.CloseComponent();
    }

    private void RenderStats( RenderTreeBuilder builder )
    {
        builder.OpenComponent<MudTooltip>( 0 );
        // The tooltip combines the resource label with the configured reaction time, while the
        // chip below shows the measured one.
        builder.AddComponentParameter( 1, "Text", Resources.Reaction + " (" + _reactionTimeSetting.ToFormattedString() + ")" );
        builder.AddComponentParameter( 2, "Arrow", true );
        builder.AddComponentParameter( 3, "Placement", Placement.Right );
        builder.AddComponentParameter( 4, "ChildContent", (RenderFragment)( tooltip =>
        {
            tooltip.OpenComponent<MudChip<string>>( 0 );
            tooltip.AddComponentParameter( 1, "Label", true );
            tooltip.AddComponentParameter( 2, "Size", Size.Small );
            tooltip.AddComponentParameter( 3, "Variant", Variant.Outlined );
            tooltip.AddComponentParameter( 4, "Style", "margin-right: 2px;" );
            tooltip.AddComponentParameter( 5, "ChildContent", (RenderFragment)( chip => chip.AddContent( 0, _reactionTime.ToFormattedString() ) ) );
            tooltip.CloseComponent();
        } ) );
        builder.CloseComponent();

        builder.OpenComponent<MudTooltip>( 5 );
        builder.AddComponentParameter( 6, "Text", Resources.Waiting );
        builder.AddComponentParameter( 7, "Arrow", true );
        builder.AddComponentParameter( 8, "Placement", Placement.Right );
        builder.AddComponentParameter( 9, "ChildContent", (RenderFragment)( tooltip =>
        {
            tooltip.OpenComponent<MudChip<string>>( 0 );
            tooltip.AddComponentParameter( 1, "Label", true );
            tooltip.AddComponentParameter( 2, "Size", Size.Small );
            tooltip.AddComponentParameter( 3, "Variant", Variant.Filled );
            tooltip.AddComponentParameter( 4, "Color", Color.Default );
            tooltip.AddComponentParameter( 5, "Style", "margin-right: 2px;" );
            // Calculate runs on every render rather than on the refresh timer, so the count is as
            // current as the last render.
            tooltip.AddComponentParameter( 6, "ChildContent", (RenderFragment)( chip => chip.AddContent( 0, _waitingMakeItemsCalculator.Calculate().ToString( "n0" ) ) ) );
            tooltip.CloseComponent();
        } ) );
        builder.CloseComponent();

        builder.OpenComponent<MudTooltip>( 10 );
        // The null-coalescing guard gives the tooltip an empty string if the resource is missing.
        builder.AddComponentParameter( 11, "Text", Resources.Make ?? string.Empty );
        builder.AddComponentParameter( 12, "Arrow", true );
        builder.AddComponentParameter( 13, "Placement", Placement.Right );
        builder.AddComponentParameter( 14, "ChildContent", (RenderFragment)( tooltip =>
        {
            tooltip.OpenComponent<MudChip<string>>( 0 );
            tooltip.AddComponentParameter( 1, "Label", true );
            tooltip.AddComponentParameter( 2, "Size", Size.Small );
            tooltip.AddComponentParameter( 3, "Variant", Variant.Outlined );
            tooltip.AddComponentParameter( 4, "ChildContent", (RenderFragment)( chip => chip.AddContent( 0, _makeTime.ToFormattedString() ) ) );
            tooltip.CloseComponent();
        } ) );
        builder.CloseComponent();
    }
}
