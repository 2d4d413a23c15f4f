/*
 * Wraps MudThemeProvider with a fixed light and dark theme and keeps LayoutService.DarkMode in
 * step with this device's display mode setting. After the first render, once the MudThemeProvider
 * reference exists, SetMode sets dark mode from the device settings. When the mode is System, it
 * reads the browser preference and watches it for changes. A DeviceChanged subscription, taken in
 * OnInitialized and dropped in Dispose, reruns SetMode when this device's settings change.
 */
using Dorroza.Application;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.Shell.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Layout;

public class ThemeProvider : ComponentBase, IDisposable
{
    //Injections

    [Inject]
    private IDeviceHost DeviceHost { get; set; } = default!;

    [Inject]
    private ILayoutService LayoutService { get; set; } = default!;

    [Inject]
    private ISettingsService SettingsService { get; set; } = default!;

    // Locals

    MudThemeProvider? _mudThemeProvider;

    /// <summary>
    /// Built once per instance in the constructor and passed unchanged on every render.
    /// </summary>
    private MudTheme DorrozaTheme;

    public ThemeProvider()
    {
        // The empty Button TextTransform leaves button text in the casing it is given, which is
        // why labels elsewhere call ToUpper themselves.
        DorrozaTheme = new()
        {
            PaletteLight = new PaletteLight()
            {
                AppbarBackground = new("#000"),
                AppbarText = new("#FFF"),
                BackgroundGray = new("#e8e8e8"),
                Divider = new("#c6c8c9"),
                Error = new("#df4e3e"),
                Info = new("#50a9dc"),
                Primary = new("#50a9dc"),
                TextPrimary = new("#252728"),
                Tertiary = new("#3c88b4"),
                Success = new("#7db93e"),
                Secondary = new("#fef6cc"),
                SecondaryContrastText  = new("#252728"),
            },
            PaletteDark = new PaletteDark()
            {
                AppbarBackground = new("#000"),
                AppbarText = new("#FFF"),
                BackgroundGray = new("#2c2c2c"),
                Dark = new("#252525"),
                Error = new("#df4e3e"),
                Info = new("#50a9dc"),
                Primary = new("#50a9dc"),
                Tertiary = new("#3c88b4"),
                Success = new("#7db93e"),
                Secondary = new("#4c4001"),
                SecondaryContrastText  = new("#ffffff"),
            },
            Typography = new Typography()
            {
                Default = new DefaultTypography()
                {
                    FontFamily = new string[] {"Intra", "Helvetica", "Arial", "sans-serif"}
                },
                Button = new ButtonTypography()
                {
                    TextTransform = "",
                    FontWeight = "700",
                             
                },
                Caption = new CaptionTypography()
                {
                    FontSize = "8pt",
                }
            }
        };
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudThemeProvider>(0);
        builder.AddComponentParameter(1, "Theme", DorrozaTheme);
        builder.AddComponentParameter(2, "IsDarkMode", LayoutService.DarkMode);
        // Two-way binding: a change reported by MudThemeProvider is written back to LayoutService,
        // and the next render passes it in again as IsDarkMode.
        builder.AddComponentParameter(3, "IsDarkModeChanged", EventCallback.Factory.Create<bool>(this, value => LayoutService.DarkMode = value));
        // The reference is only set once the component has rendered, which is why SetMode first
        // runs from OnAfterRenderAsync and not from OnInitialized.
        builder.AddComponentReferenceCapture(4, value => _mudThemeProvider = (MudThemeProvider)value);
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        SettingsService.DeviceChanged += OnDeviceChanged;
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await SetMode();
        }
    }

    public void Dispose()
    {
        // Unsubscribing stops SettingsService from holding a reference to this component after it
        // is removed.
        SettingsService.DeviceChanged -= OnDeviceChanged;
    }

    private void OnDeviceChanged(int number)
    {
        // Changes for other device numbers are ignored. The event may be raised off the renderer's
        // context, so SetMode is marshalled through InvokeAsync and not awaited.
        if (number == DeviceHost.Number)
        {                
            _ = InvokeAsync(async () =>
            {
                await SetMode();
            });
        }
    }

    private async Task SetMode()
    {
        // If this device has no settings, the current mode is left untouched.
        if (SettingsService.GetDevice(DeviceHost.Number) is not DeviceSettings deviceSettings)
        {
            return;
        }

        if (deviceSettings.DisplayMode == DisplayMode.System)
        {
            LayoutService.DarkMode = await _mudThemeProvider!.GetSystemDarkModeAsync();
            await _mudThemeProvider!.WatchSystemDarkModeAsync(OnSystemPreferenceChanged);
        }
        else
        {
            // Any explicit mode other than Dark, for example Light, turns dark mode off.
            LayoutService.DarkMode = deviceSettings.DisplayMode == DisplayMode.Dark;
        }

        // Re-render so the new DarkMode reaches MudThemeProvider as IsDarkMode.
        await InvokeAsync(StateHasChanged);
    }

    Task OnSystemPreferenceChanged(bool newValue)
    {
        if (SettingsService.GetDevice(DeviceHost.Number) is not DeviceSettings deviceSettings)
        {
            return Task.CompletedTask;
        }

        // The mode is checked again on every notification, so a browser preference change only
        // applies while the device is still set to System.
        if (deviceSettings.DisplayMode == DisplayMode.System)
        {
            LayoutService.DarkMode = newValue;
            _ = InvokeAsync(StateHasChanged);
        }

        return Task.CompletedTask;
    }
}
