/*
 * Builds the UI theme from the stored theme settings. GetTheme reads the settings, then returns a
 * ThemeView that carries the raw settings together with a MudBlazor theme. The light and dark
 * MudBlazor palettes come from the two stored palettes, field by field, through one generic
 * mapping. A new view and new colour objects are created on each call.
 */
using Dorroza.Shell.Models;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.TemporarySettings;
using MudBlazor;
using MudBlazor.Utilities;

namespace Dorroza.Shell.Services.Theme
{
    public class ThemeViewService : IThemeViewService
    {
        private readonly ISettingsService settingsService;

        public ThemeViewService(ISettingsService settingsService)
        {
            this.settingsService = settingsService;
        }

        /// <summary>
        /// Reads the settings every time it is called, so later calls reflect changed theme
        /// settings.
        /// </summary>
        public ThemeView GetTheme()
        {
            var theme = settingsService.GetTheme();

            return MapToThemeView(theme);
        }

        /// <summary>
        /// The light palette comes from theme.Palette and the dark one from theme.PaletteDark.
        /// Other MudTheme parts keep MudBlazor's defaults.
        /// </summary>
        private ThemeView MapToThemeView(Dorroza.Shell.TemporarySettings.Theme theme)
        {
            var themeView = new ThemeView()
            {
                Settings = theme,
                MudTheme = new MudTheme()
                {
                    PaletteLight = MapToMudPalette<PaletteLight>(theme.Palette),
                    PaletteDark = MapToMudPalette<PaletteDark>(theme.PaletteDark)
                }
            };

            return themeView;
        }

        /// <summary>
        /// The constraint lets one mapping build both PaletteLight and PaletteDark. Each stored
        /// colour goes through a MudColor constructor. Palette properties not set here keep the
        /// defaults of T. The stored BackgroundGrey field feeds MudBlazor's BackgroundGray.
        /// </summary>
        private T MapToMudPalette<T>(Dorroza.Shell.TemporarySettings.Palette palette) where T : MudBlazor.Palette, new()
        {
            return new T()
            {
                Primary = new MudColor(palette.Primary),
                Black = new MudColor(palette.Black),
                PrimaryContrastText = new MudColor(palette.PrimaryContrastText),
                Secondary = new MudColor(palette.Secondary),
                SecondaryContrastText = new MudColor(palette.SecondaryContrastText),
                Tertiary = new MudColor(palette.Tertiary),
                TertiaryContrastText = new MudColor(palette.TertiaryContrastText),
                Info = new MudColor(palette.Info),
                InfoContrastText = new MudColor(palette.InfoContrastText),
                Success = new MudColor(palette.Success),
                SuccessContrastText = new MudColor(palette.SuccessContrastText),
                Warning = new MudColor(palette.Warning),
                WarningContrastText = new MudColor(palette.WarningContrastText),
                Error = new MudColor(palette.Error),
                ErrorContrastText = new MudColor(palette.ErrorContrastText),
                Dark = new MudColor(palette.Dark),
                DarkContrastText = new MudColor(palette.DarkContrastText),
                TextPrimary = new MudColor(palette.TextPrimary),
                TextSecondary = new MudColor(palette.TextSecondary),
                ActionDefault = new MudColor(palette.ActionDefault),
                ActionDisabled = new MudColor(palette.ActionDisabled),
                ActionDisabledBackground = new MudColor(palette.ActionDisabledBackground),
                Divider = new MudColor(palette.Divider),
                DividerLight = new MudColor(palette.DividerLight),
                TableLines = new MudColor(palette.TableLines),
                TableStriped = new MudColor(palette.TableStriped),
                LinesDefault = new MudColor(palette.LinesDefault),
                LinesInputs = new MudColor(palette.LinesInputs),
                TextDisabled = new MudColor(palette.TextDisabled),
                Background = new MudColor(palette.Background),
                BackgroundGray = new MudColor(palette.BackgroundGrey),
                Surface = new MudColor(palette.Surface),
                DrawerBackground = new MudColor(palette.DrawerBackground),
                DrawerText = new MudColor(palette.DrawerText),
                DrawerIcon = new MudColor(palette.DrawerIcon),
                AppbarBackground = new MudColor(palette.AppbarBackground),
                AppbarText = new MudColor(palette.AppbarText)
            };
        }
    }
}
