/*
 * Frames one station's make queue in an outlined paper panel holding a MakeQueueHeader, a divider,
 * and then either a detailed or a summary table, chosen by ShowItems. OnInitialized subscribes to
 * the station's IsOpenChanged event and Dispose removes the handler. Each change in between is
 * relayed to the parent through OnIsOpenChanged.
 */
using Station = Dorroza.Settings.Site.Station;
using Dorroza.State;
using Dorroza.Settings.Site;
using Dorroza.Shell.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Stations.Overwatch.Production.Make;

public class MakeQueueTable : BaseComponent
{
    [Parameter]
    public EventCallback OnIsOpenChanged { get; set; }

    [Parameter] 
    public bool ShowItems { get; set; }
    
    [Parameter] 
    public int Height { get; set; }
    
    [Parameter] 
    public Station Station { get; set; }

    [Parameter]
    public bool ShowBacklog { get; set; }

    [Parameter]
    public bool ShowReleased { get; set; }

    [Parameter]
    public bool ShowInProgress { get; set; }

    /// <summary>
    /// Station state for Station.Number. It is kept so Dispose can unsubscribe from the same
    /// instance that OnInitialized subscribed to.
    /// </summary>
    private IStation _station;
    
    protected override void OnInitialized()
    {
        base.OnInitialized();
        _station = State.GetStation( Station.Number );
        _station.IsOpenChanged += Station_IsOpenChanged;
    }
    
    public override void Dispose()
    {
        // Removing the handler stops the station's event from holding a reference to this
        // component and calling it after disposal.
        _station.IsOpenChanged -= Station_IsOpenChanged;
        base.Dispose();
    }
    
    private void Station_IsOpenChanged( bool value )
    {
        // With no parent listener there is nothing to relay, so no work is queued.
        if ( !OnIsOpenChanged.HasDelegate )
        {
            return;
        }
        
        // InvokeAsync runs the callback on the component's dispatcher, because the event may be
        // raised outside it. The new open state is dropped, and the parent is only told that a
        // change happened.
        InvokeAsync( () =>
        {
            OnIsOpenChanged.InvokeAsync();
        } );
    }
    
    protected override void BuildRenderTree( RenderTreeBuilder builder )
    {
        builder.OpenComponent<MudPaper>( 0 );
        builder.AddComponentParameter( 1, "Class", "pa-0" );
        builder.AddComponentParameter( 2, "Elevation", 0 );
        builder.AddComponentParameter( 3, "Style", "background: var(--mud-palette-surface);" );
        builder.AddComponentParameter( 4, "Outlined", true );
        builder.AddComponentParameter( 5, "ChildContent", (RenderFragment)( paper =>
        {
            paper.OpenComponent<MudStack>( 0 );
            paper.AddComponentParameter( 1, "Spacing", 0 );
            paper.AddComponentParameter( 2, "ChildContent", (RenderFragment)RenderContent );
            paper.CloseComponent();
        } ) );
        builder.CloseComponent();
    }

    private void RenderContent( RenderTreeBuilder builder )
    {
        builder.OpenComponent<MakeQueueHeader>( 0 );
        builder.AddComponentParameter( 1, "Station", Station );
        builder.CloseComponent();

        builder.OpenComponent<MudDivider>( 2 );
        builder.CloseComponent();

        // ShowBacklog, ShowReleased and ShowInProgress reach only DetailsTable. The summary view
        // receives just Height and Station.
        if ( ShowItems )
        {
            builder.OpenComponent<DetailsTable>( 3 );
            builder.AddComponentParameter( 4, "Height", Height );
            builder.AddComponentParameter( 5, "Station", Station );
            builder.AddComponentParameter( 6, "ShowBacklog", ShowBacklog );
            builder.AddComponentParameter( 7, "ShowReleased", ShowReleased );
            builder.AddComponentParameter( 8, "ShowInProgress", ShowInProgress );
            builder.CloseComponent();
        }
        else
        {
            // Sequence numbers differ from the other branch, so the diff treats the two tables as
            // separate frames when ShowItems flips.
            builder.OpenComponent<SummaryTable>( 9 );
            builder.AddComponentParameter( 10, "Height", Height );
            builder.AddComponentParameter( 11, "Station", Station );
            builder.CloseComponent();
        }
    }
}
