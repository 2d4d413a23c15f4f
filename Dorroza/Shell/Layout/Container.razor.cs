/*
 * Chooses which layout component the shell shows for the current device and station, and keeps
 * that choice current. OnInitialized subscribes to the state-loaded and layout-changed events and
 * resolves the type once, and Dispose removes both handlers. ResolveComponentType walks a fixed
 * chain of checks, and EvaluateComponentType stores the result, bumping _renderKey only when the
 * type changes. A state reload posts a snackbar notice and bumps the key. A layout change bumps
 * the key, re-resolves the type and re-renders.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Dorroza.Settings.Site;
using Dorroza.Shell.Services;
using Dorroza.Shell.Stations.Expo;
using Dorroza.Shell.Stations.Fulfillment;
using Dorroza.Shell.Stations.Overwatch;
using Dorroza.Shell.Stations.Make;
using Dorroza.Shell.Layout.Components;
using Dorroza.Shell.Dialogs;
using Dorroza.Shell.Monitors;
using Dorroza.Shell.Components;

namespace Dorroza.Shell.Layout;

public partial class Container : BaseComponent
{
    [Inject] 
    private ILayoutService LayoutService { get; set; } = null!;
    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;
    [Inject]
    private IErrorMonitorService ErrorMonitorService { get; set; } = null!;

    /// <summary>
    /// Layout type last resolved. It is null until OnInitialized runs EvaluateComponentType.
    /// </summary>
    private Type? _componentType;
    private Guid _refreshToken = Guid.NewGuid();
    /// <summary>
    /// Incremented on every state reload and every layout change, and again whenever the resolved
    /// type differs from the stored one.
    /// </summary>
    private int _renderKey = 0;

    protected override void OnInitialized()
    {
        base.OnInitialized();

        State.StateLoaded += OnStateLoaded;
        LayoutService.LayoutChanged += OnLayoutChanged;

        EvaluateComponentType();
    }

    public override void Dispose()
    {
        State.StateLoaded -= OnStateLoaded;
        LayoutService.LayoutChanged -= OnLayoutChanged;
        
        base.Dispose();
    }

    public void Refresh()
    {
        _refreshToken = Guid.NewGuid();
        ReRender();
    }

    private void OnStateLoaded()
    {
        Snackbar.Add(
            Resources.SystemEventsReloaded,
            Severity.Normal,
            config =>
            { 	
                config.Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 6v3l4-4-4-4v3c-4.42 0-8 3.58-8 8 0 1.57.46 3.03 1.24 4.26L6.7 14.8c-.45-.83-.7-1.79-.7-2.8 0-3.31 2.69-6 6-6zm6.76 1.74L17.3 9.2c.44.84.7 1.79.7 2.8 0 3.31-2.69 6-6 6v-3l-4 4 4 4v-3c4.42 0 8-3.58 8-8 0-1.57-.46-3.03-1.24-4.26z\"/>";
                config.ShowCloseIcon = true;
                // The notice stays visible for 5000 ms. Duplicates are allowed, so back-to-back
                // reloads each show their own notice.
                config.VisibleStateDuration = 5000;
                config.DuplicatesBehavior = SnackbarDuplicatesBehavior.Allow;
            }
        );

        _renderKey++;
        ReRender();
    }

    private void OnLayoutChanged()
    {
        // Bumped before re-evaluating, so the key changes on every layout change even when the
        // resolved type stays the same.
        _renderKey++;
        EvaluateComponentType();
        ReRender();
    }

    private void EvaluateComponentType()
    {
        var resolved = ResolveComponentType();

        if (resolved == _componentType)
            return;

        _componentType = resolved;
        _renderKey++;
    }

    private Type ResolveComponentType()
    {
        // Checks run from device to station to UI flag, and the first failing one wins. For
        // example, a disabled device yields DeviceInvalid even if the UI is also disabled.
        if (CurrentDevice.Settings is null || CurrentDevice.Settings.Deleted || CurrentDevice.Settings.Disabled)
            return typeof(DeviceInvalid);

        if (CurrentDevice.Settings.Station is null)
            return typeof(NoStation);

        if (CurrentStation.Settings is null || CurrentStation.Settings.Deleted || CurrentStation.Settings.Disabled)
            return typeof(StationInvalid);

        // Reached only once both device and station have passed their checks.
        if (LayoutService.UIDisabled)
            return typeof(UIDisabled);

        switch (CurrentStation.Settings.Type)
        {
            case StationType.Make:
                        
                // Make stations pick a layout by device mode. FinishOnly and StartOnly have their
                // own layouts, and any other mode falls back to LayoutNormal.
                if (CurrentDevice.Settings.MakeStationMode == MakeStationMode.FinishOnly)
                    return typeof(LayoutFinishOnly);

                if (CurrentDevice.Settings.MakeStationMode == MakeStationMode.StartOnly)
                    return typeof(LayoutStartOnly);

                return typeof(LayoutNormal);

            case StationType.Expo:
                return typeof(Stations.Expo.Layout);

            case StationType.Fulfillment:
                return typeof(Stations.Fulfillment.Layout);

            case StationType.Overwatch:
                return typeof(Stations.Overwatch.Layout);
        }

        // Station types without a case also land on StationInvalid.
        return typeof(StationInvalid);
    }
}
