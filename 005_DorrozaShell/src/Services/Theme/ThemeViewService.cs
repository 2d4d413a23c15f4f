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
        /// Builds the UI theme from the stored theme settings on every call. Nothing is cached
        /// here.
        /// </summary>
        public ThemeView GetTheme()
        {
            var theme = settingsService.GetTheme();

            return MapToThemeView(theme);
        }

        private ThemeView MapToThemeView(Dorroza.Shell.TemporarySettings.Theme theme)
        {
            // Keeps the raw settings alongside the MudBlazor theme so callers can read values the
            // palette mapping does not carry.
            var themeView = new ThemeView()
            {
                Settings = theme,
                MudTheme = new MudTheme()
                {
                    PaletteLight = MapToMudPallete<PaletteLight>(theme.Palette),
                    PaletteDark = MapToMudPallete<PaletteDark>(theme.PaletteDark)
                }
            };

            return themeView;
        }

        /// <summary>
        /// Maps each setting colour one-to-one into a MudColor. Any palette field not listed keeps
        /// the MudBlazor default. A colour string MudColor cannot parse fails here, on the whole
        /// theme load.
        /// </summary>
        private T MapToMudPallete<T>(Dorroza.Shell.TemporarySettings.Palette pallete) where T : MudBlazor.Palette, new()
        {
            return new T()
            {
                Primary = new MudColor(pallete.Primary),
                Black = new MudColor(pallete.Black),
                PrimaryContrastText = new MudColor(pallete.PrimaryContrastText),
                Secondary = new MudColor(pallete.Secondary),
                SecondaryContrastText = new MudColor(pallete.SecondaryContrastText),
                Tertiary = new MudColor(pallete.Tertiary),
                TertiaryContrastText = new MudColor(pallete.TertiaryContrastText),
                Info = new MudColor(pallete.Info),
                InfoContrastText = new MudColor(pallete.InfoContrastText),
                Success = new MudColor(pallete.Success),
                SuccessContrastText = new MudColor(pallete.SuccessContrastText),
                Warning = new MudColor(pallete.Warning),
                WarningContrastText = new MudColor(pallete.WarningContrastText),
                Error = new MudColor(pallete.Error),
                ErrorContrastText = new MudColor(pallete.ErrorContrastText),
                Dark = new MudColor(pallete.Dark),
                DarkContrastText = new MudColor(pallete.DarkContrastText),
                TextPrimary = new MudColor(pallete.TextPrimary),
                TextSecondary = new MudColor(pallete.TextSecondary),
                ActionDefault = new MudColor(pallete.ActionDefault),
                ActionDisabled = new MudColor(pallete.ActionDisabled),
                ActionDisabledBackground = new MudColor(pallete.ActionDisabledBackground),
                Divider = new MudColor(pallete.Divider),
                DividerLight = new MudColor(pallete.DividerLight),
                TableLines = new MudColor(pallete.TableLines),
                TableStriped = new MudColor(pallete.TableStriped),
                LinesDefault = new MudColor(pallete.LinesDefault),
                LinesInputs = new MudColor(pallete.LinesInputs),
                TextDisabled = new MudColor(pallete.TextDisabled),
                Background = new MudColor(pallete.Background),
                BackgroundGray = new MudColor(pallete.BackgroundGrey),
                Surface = new MudColor(pallete.Surface),
                DrawerBackground = new MudColor(pallete.DrawerBackground),
                DrawerText = new MudColor(pallete.DrawerText),
                DrawerIcon = new MudColor(pallete.DrawerIcon),
                AppbarBackground = new MudColor(pallete.AppbarBackground),
                AppbarText = new MudColor(pallete.AppbarText)
            };
        }
    }
}
