/*
 * Renders one table row whose single cell spans three columns and holds a horizontal MudStack
 * justified space-between, so the in-progress group sits at the left edge and the capacity group
 * at the right. BuildRenderTree opens the row, the cell and the outer stack, then passes a child
 * fragment that calls RenderInProgress and then RenderCapacity on the same builder. The
 * in-progress group shows MakeQueue.InProgressCount in a green chip with a tooltip, beside a bold
 * uppercase label. The capacity group shows a bold uppercase label and hands Station to
 * CapacityChip. Nothing is cached, so each render reads the current count from MakeQueue.
 */
using Station = Dorroza.Settings.Site.Station;
using Dorroza.Shell.Extensions;
using Dorroza.Settings.Site;
using Dorroza.State;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Stations.Overwatch.Production.Make;

public class InProgressHeader : ComponentBase
{
     [Parameter] 
     public IMakeQueue MakeQueue { get; set; }
     
     [Parameter] 
     public Station Station { get; set; }
    
    protected override void BuildRenderTree( RenderTreeBuilder builder )
    {
        builder.OpenElement( 0, "tr" );
        builder.OpenElement( 1, "td" );
        builder.AddAttribute( 2, "colspan", "3" );
        builder.AddAttribute( 3, "style", "text-align: left; padding-left: 2px;" );
        builder.OpenComponent<MudStack>( 4 );
        builder.AddComponentParameter( 5, "Row", true );
        builder.AddComponentParameter( 6, "AlignItems", AlignItems.Center );
        builder.AddComponentParameter( 7, "Spacing", 2 );
        builder.AddComponentParameter( 8, "Justify", Justify.SpaceBetween );
        // Both helpers write into this one fragment builder, and the order of the two calls
        // decides which group renders on the left and which on the right.
        builder.AddComponentParameter( 9, "ChildContent", (RenderFragment)( content =>
        {
            RenderInProgress( content );
            RenderCapacity( content );
        } ) );
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Writes sequence numbers 0 to 4 into the shared builder. Each nested fragment gets its own
    /// builder, so numbering inside the lambdas restarts at 0.
    /// </summary>
    private void RenderInProgress( RenderTreeBuilder builder )
    {
        builder.OpenComponent<MudStack>( 0 );
        builder.AddComponentParameter( 1, "Row", true );
        builder.AddComponentParameter( 2, "AlignItems", AlignItems.Center );
        builder.AddComponentParameter( 3, "Spacing", 2 );
        builder.AddComponentParameter( 4, "ChildContent", (RenderFragment)( content =>
        {
            content.OpenComponent<MudTooltip>( 0 );
            content.AddComponentParameter( 1, "Text", Resources.InProgress );
            content.AddComponentParameter( 2, "Arrow", true );
            content.AddComponentParameter( 3, "Placement", Placement.Right );
            content.AddComponentParameter( 4, "ChildContent", (RenderFragment)( tooltip =>
            {
                tooltip.OpenComponent<MudChip<string>>( 0 );
                tooltip.AddComponentParameter( 1, "Label", true );
                tooltip.AddComponentParameter( 2, "Size", Size.Small );
                tooltip.AddComponentParameter( 3, "Variant", Variant.Filled );
                tooltip.AddComponentParameter( 4, "Color", Color.Success );
                tooltip.AddComponentParameter( 5, "Style", "margin-right: 2px;" );
                // The "n0" format adds group separators and no decimals, so 1234 shows as 1,234 in
                // an en-US culture. MakeQueue is read here without a null check, so it must be set
                // before the first render.
                tooltip.AddComponentParameter( 6, "ChildContent", (RenderFragment)( chip => chip.AddContent( 0, MakeQueue.InProgressCount.ToString( "n0" ) ) ) );
                tooltip.CloseComponent();
            } ) );
            content.CloseComponent();

            content.OpenComponent<MudText>( 5 );
            content.AddComponentParameter( 6, "Typo", Typo.caption );
            content.AddComponentParameter( 7, "ChildContent", (RenderFragment)( text =>
            {
                text.OpenElement( 0, "b" );
                // Uses the same resource string as the tooltip, upper-cased to form the visible
                // label.
                text.AddContent( 1, Resources.InProgress.ToUpper() );
                text.CloseElement();
            } ) );
            content.CloseComponent();
        } ) );
        builder.CloseComponent();
    }

    private void RenderCapacity( RenderTreeBuilder builder )
    {
        // Starts at 10 so these sequence numbers stay apart from the 0 to 4 that RenderInProgress
        // has already written into the same builder.
        builder.OpenComponent<MudStack>( 10 );
        builder.AddComponentParameter( 11, "Row", true );
        builder.AddComponentParameter( 12, "AlignItems", AlignItems.Center );
        builder.AddComponentParameter( 13, "Spacing", 2 );
        builder.AddComponentParameter( 14, "ChildContent", (RenderFragment)( content =>
        {
            content.OpenComponent<MudText>( 0 );
            content.AddComponentParameter( 1, "Typo", Typo.caption );
            content.AddComponentParameter( 2, "ChildContent", (RenderFragment)( text =>
            {
                text.OpenElement( 0, "b" );
                text.AddContent( 1, Resources.Capacity.ToUpper() );
                text.CloseElement();
            } ) );
            content.CloseComponent();

            // Only Station is passed on, so the capacity value itself is produced inside
            // CapacityChip.
            content.OpenComponent<CapacityChip>( 3 );
            content.AddComponentParameter( 4, "Station", Station );
            content.CloseComponent();
        } ) );
        builder.CloseComponent();
    }
}
