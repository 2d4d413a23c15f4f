/*
 * Asks whether rerouted orders should be transferred when the station is opened, then sends the
 * answer as an OpenStation request through the state service. OnInitialized loads the station's
 * settings for the message text and attaches IsOpenChanged to the live station, and Dispose
 * detaches it again. The Yes and No buttons only set _transfer, which decides which button is
 * highlighted and whether the open button is enabled. The dialog closes itself if the station
 * becomes open while none of its own requests is running, and it also closes once its own request
 * completes.
 */
using Station = Dorroza.Settings.Site.Station;
using Dorroza.Components.Device;
using Dorroza.Shell.Components.Buttons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Dorroza.Settings;
using Dorroza.State;
using Dorroza.State.Services;

namespace Dorroza.Shell.Dialogs;
public class StationOpenDialog : ComponentBase, IDisposable
{
    private const string InfoIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm1 15h-2v-6h2v6zm0-8h-2V7h2v2z\"/>";

    /// <summary>
    /// Settings of the station being opened, filled in OnInitialized; the alert text dereferences
    /// its Name, so rendering relies on this lookup having found the station.
    /// </summary>
    private Station? _selectedStationSettings;
    /// <summary>
    /// Three-state answer: null until the user picks, true for Yes, false for No.
    /// </summary>
    private bool? _transfer;
    /// <summary>
    /// True while this dialog's own open request is in flight, so the IsOpenChanged notification
    /// that the request causes is not taken as a reason to cancel.
    /// </summary>
    private bool _executing;

    [Parameter]
    public int Station { get; set; }

    [CascadingParameter]
    private IMudDialogInstance? MudDialog { get; set; }

    [Inject]
    private ISettingsService SettingsService { get; set; } = null!;

    [Inject]
    private IStateService StateService { get; set; } = null!;
    
    [Inject]
    private IState State { get; set; } = null!;

    /// <summary>
    /// The render tree is built by hand. Each sequence number is a fixed literal tied to its call
    /// site so Blazor's diff can match frames between renders. A new frame needs a number not yet
    /// used in this method, not a renumbering of the others.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        builder.AddComponentParameter(1, "Style", "min-width: 500px; max-width: 700px; max-height: 700px;");
        builder.AddComponentParameter(2, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudStack>(3);
            content.AddComponentParameter(4, "Style", "width: 100%");
            content.AddComponentParameter(5, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudText>(6);
                stack.AddComponentParameter(7, "Typo", Typo.h6);
                stack.AddComponentParameter(8, "ChildContent", (RenderFragment)(title =>
                {
                    title.OpenElement(9, "b");
                    title.AddContent(10, Resources.OpenStation);
                    title.CloseElement();
                }));
                stack.CloseComponent();

                stack.OpenComponent<MudAlert>(11);
                stack.AddComponentParameter(12, "Severity", Severity.Normal);
                stack.AddComponentParameter(13, "Variant", Variant.Filled);
                stack.AddComponentParameter(14, "Class", "mb-8");
                stack.AddComponentParameter(15, "Icon", InfoIcon);
                stack.AddComponentParameter(16, "ChildContent", (RenderFragment)(alert =>
                {
                    alert.OpenComponent<MudText>(17);
                    alert.AddComponentParameter(18, "Typo", Typo.body1);
                    alert.AddComponentParameter(19, "ChildContent", (RenderFragment)(message =>
                    {
                        // The station name fills placeholder {0} of the resource text, and the
                        // result is inserted as a MarkupString, so HTML inside the resource is
                        // rendered rather than shown as text.
                        message.AddContent(20, new MarkupString(string.Format(Resources.OpenStationMessage, _selectedStationSettings!.Name)));
                    }));
                    alert.CloseComponent();
                }));
                stack.CloseComponent();

                stack.OpenComponent<MudText>(21);
                stack.AddComponentParameter(22, "Typo", Typo.body1);
                stack.AddComponentParameter(23, "Align", Align.Center);
                stack.AddComponentParameter(24, "ChildContent", (RenderFragment)(question =>
                {
                    question.OpenElement(25, "b");
                    question.AddContent(26, Resources.TransferReroutedOrders);
                    question.CloseElement();
                }));
                stack.CloseComponent();

                stack.OpenComponent<MudGrid>(27);
                stack.AddComponentParameter(28, "Justify", Justify.Center);
                stack.AddComponentParameter(29, "Spacing", 4);
                stack.AddComponentParameter(30, "Class", "mb-8");
                stack.AddComponentParameter(31, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(32);
                    grid.AddComponentParameter(33, "xs", 6);
                    grid.AddComponentParameter(34, "ChildContent", (RenderFragment)(yesItem =>
                    {
                        yesItem.OpenComponent<SelectButton>(35);
                        yesItem.AddComponentParameter(36, "Class", "py-4");
                        yesItem.AddComponentParameter(37, "Style", "width:300px;");
                        // An EventCallback created with this component as receiver makes Blazor
                        // re-render after SetTransfer runs, which refreshes both Selected flags
                        // and the open button's Disabled state.
                        yesItem.AddComponentParameter(38, "OnSelected", EventCallback.Factory.Create(this, () => SetTransfer(true)));
                        yesItem.AddComponentParameter(39, "Label", Resources.Yes);
                        // GetValueOrDefault maps null to false. Before any choice, Yes gets
                        // null→false and No gets (null == false) → false, so neither button shows
                        // as selected.
                        yesItem.AddComponentParameter(40, "Selected", _transfer.GetValueOrDefault());
                        yesItem.CloseComponent();
                    }));
                    grid.CloseComponent();

                    grid.OpenComponent<MudItem>(41);
                    grid.AddComponentParameter(42, "xs", 6);
                    grid.AddComponentParameter(43, "ChildContent", (RenderFragment)(noItem =>
                    {
                        noItem.OpenComponent<SelectButton>(44);
                        noItem.AddComponentParameter(45, "Class", "py-4");
                        noItem.AddComponentParameter(46, "Style", "width:300px;");
                        noItem.AddComponentParameter(47, "OnSelected", EventCallback.Factory.Create(this, () => SetTransfer(false)));
                        noItem.AddComponentParameter(48, "Label", Resources.No);
                        noItem.AddComponentParameter(49, "Selected", _transfer == false);
                        noItem.CloseComponent();
                    }));
                    grid.CloseComponent();
                }));
                stack.CloseComponent();
            }));
            content.CloseComponent();
        }));
        builder.AddComponentParameter(50, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<KonStack>(51);
            actions.AddComponentParameter(52, "Row", true);
            actions.AddComponentParameter(53, "Style", "width: 100%;");
            actions.AddComponentParameter(54, "Justify", (Justify?)Justify.SpaceBetween);
            actions.AddComponentParameter(55, "ChildContent", (RenderFragment)(row =>
            {
                row.OpenComponent<DialogActionButton>(56);
                row.AddComponentParameter(57, "OnClick", EventCallback.Factory.Create(this, Cancel));
                row.AddComponentParameter(58, "ChildContent", (RenderFragment)(cancelText =>
                {
                    cancelText.AddContent(59, Resources.Cancel);
                }));
                row.CloseComponent();

                row.OpenComponent<StateActionButton>(60);
                row.AddComponentParameter(61, "WaitForCondition", new Func<bool>(StationIsOpen));
                row.AddComponentParameter(62, "Variant", Variant.Filled);
                row.AddComponentParameter(63, "Color", Color.Primary);
                row.AddComponentParameter(64, "Size", Size.Large);
                row.AddComponentParameter(65, "Class", "py-4");
                row.AddComponentParameter(66, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenStationAsync));
                // Open stays disabled until Yes or No is picked, which is what lets
                // OpenStationAsync read _transfer!.Value.
                row.AddComponentParameter(67, "Disabled", !_transfer.HasValue);
                row.AddComponentParameter(68, "ChildContent", (RenderFragment)(openText =>
                {
                    openText.AddContent(69, Resources.OpenStation);
                }));
                row.CloseComponent();
            }));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        _selectedStationSettings = SettingsService.GetStation(Station, false);

        // The live station may be absent from State; then no handler is attached and the dialog
        // will not close by itself when the station opens.
        var station = State.GetStation(Station);
        if (station is not null)
            station.IsOpenChanged += IsOpenChanged;
    }

    public void Dispose()
    {
        // Detaches from every configured station, not only Station. Removing a delegate from an
        // event it was never added to leaves that event unchanged.
        foreach (var stationSettings in SettingsService.GetStations())
        {
            var station = State.GetStation(stationSettings.Number);
            if (station is not null)
                station.IsOpenChanged -= IsOpenChanged;
        }
    }

    private void IsOpenChanged(bool value)
    {
        // The event may be raised off the renderer's context, so the check and the close run
        // through InvokeAsync. Example: if the station opens by another path while the dialog is
        // showing (value true, _executing false), the dialog cancels; during OpenStationAsync the
        // same event is ignored.
        InvokeAsync(() =>
        {
            if (value && !_executing)
                Cancel();
        });
    }

    private bool StationIsOpen()
    {
        var station = State.GetStation(Station);
        // Yields true when the station cannot be found, so a missing station counts the same as an
        // open one.
        return station?.IsOpen ?? true;
    }

    private async Task OpenStationAsync()
    {
        // Set before the request so the open it triggers does not close the dialog through
        // IsOpenChanged before the await returns.
        _executing = true;

        var request = new OpenStation()
        {
            Station = Station,
            TransferRerouted = _transfer!.Value
        };
        await StateService.OpenStationAsync(request);

        _executing = false;
        // The dialog closes only after the state service has finished the open request.
        MudDialog!.Close();
    }

    private void SetTransfer(bool transfer)
    {
        _transfer = transfer;
    }

    private void Cancel()
    {
        // The null-conditional makes this a no-op when no dialog instance was cascaded.
        MudDialog?.Close();
    }
}
