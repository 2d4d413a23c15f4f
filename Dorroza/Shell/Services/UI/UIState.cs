/*
 * Holds the shell's current screen, which of its panels are visible, a stack of saved panel
 * selections and the theme, which is read once at construction. ShowScreenAsync checks the screen
 * exists in settings, then LoadScreen fetches its view, hides the old panels and makes it current.
 * ShowPanels switches visibility to a given set and loads panels the screen lacks. Passing
 * saveCurrent pushes the previous set so RestorePanelsAsync can pop it later. Changes are
 * announced through ScreenChanged. Most panel members need a loaded screen.
 */
using Dorroza.Shell.Models;
using Dorroza.Shell.Models.ScreenViews;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.Services.Theme;
using Dorroza.Shell.Services.Views;
using Dorroza.Shell.TemporarySettings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorroza.Components.Device;

namespace Dorroza.Shell.Services.UI
{
    public class UIState : IUIState
    {
        private readonly IMessageDialogService _messageDialogService;
        private readonly ISettingsService _settingsService;
        private readonly IScreenViewService _screenViewService;
        private readonly IThemeViewService _themeViewService;

        public event EventHandler<ScreenChangedEventArgs> ScreenChanged;

        public ScreenView CurrentScreen { get; private set; }
        public Guid? PartyQueueId { get; set; }

        /// <summary>
        /// Each entry is the list of visible panel IDs at the moment ShowPanels was called with
        /// saveCurrent. Entries are popped last-in first-out.
        /// </summary>
        private readonly Stack<List<Guid>> _savedPanels = new Stack<List<Guid>>();

        public int SystemDialogHeaderHeight { get; } = 50;
        /// <summary>
        /// Example: a screen 768 high gives 768 - 50 - 4 = 714. Reading this before a screen is
        /// loaded throws.
        /// </summary>
        public int SystemDialogContentHeight => CurrentScreen.Height - SystemDialogHeaderHeight - 4;

        public ThemeView Theme { get; private set; }

        public UIState(IMessageDialogService messageDialogService,
            ISettingsService settingsService,
            IScreenViewService screenViewService,
            IThemeViewService themeViewService)
        {
            _messageDialogService = messageDialogService;
            _settingsService = settingsService;
            _screenViewService = screenViewService;
            _themeViewService = themeViewService;

            Theme = _themeViewService.GetTheme();
        }

        #region Panels

        /// <summary>
        /// A panel whose Id is already on the screen is ignored, so repeated calls add it once.
        /// </summary>
        public void AddPanel(PanelView panel, bool notify)
        {
            if (CurrentScreen == null) return;

            foreach (var item in CurrentScreen.Panels)
            {
                if (item.Id == panel.Id)
                    return;
            }

            CurrentScreen.Panels.Add(panel);
            if (notify)
            {
                NotifyScreenChanged(CurrentScreen);
            }
        }

        public PanelView GetLoadedPanel(Guid panelId)
        {
            return CurrentScreen.Panels.FirstOrDefault(i => i.Id == panelId);
        }

        public List<PanelView> GetVisiblePanels()
        {
            return CurrentScreen.Panels.Where(i => i.Visible).ToList();
        }

        /// <summary>
        /// Only visibility changes here. Panels stay on the screen so they can be shown again.
        /// </summary>
        private void HideAllPanels(bool notify)
        {
            if (CurrentScreen == null) return;

            foreach (var panel in CurrentScreen.Panels)
            {
                panel.Visible = false;
            }

            if (notify)
            {
                NotifyScreenChanged(CurrentScreen);
            }
        }

        #endregion

        #region Screens

        /// <summary>
        /// The old screen's panels are hidden without an event, so only one ScreenChanged fires. If
        /// no view is found it throws after that hide, and CurrentScreen stays the old screen.
        /// </summary>
        public ScreenView LoadScreen(Guid screenId)
        {
            HideAllPanels(false);

            var nextScreen = _screenViewService.GetScreenView(screenId);

            if (nextScreen == null)
            {
                throw new Exception();
            }

            CurrentScreen = nextScreen;
            NotifyScreenChanged(CurrentScreen);

            return nextScreen;
        }

        public void NotifyScreenChanged(ScreenView screen)
        {
            // Copying the delegate keeps the null check and the call on the same handler list. The
            // sender passed is null.
            var handlers = ScreenChanged;
            if (handlers != null)
            {
                ScreenChangedEventArgs args = new ScreenChangedEventArgs(screen);
                handlers(null, args);
            }
        }

        public async Task RestorePanelsAsync()
        {
            if (_savedPanels.Count == 0)
            {
                await _messageDialogService.PromptErrorAsync(Dorroza.Shell.Resources.UIState.NoSavedPanelsToRestore);
                return;
            }

            HideAllPanels(false);

            // The popped set is shown without saving again, so repeated restores step back through
            // earlier selections.
            var panelIdsToRestore = _savedPanels.Pop();
            ShowPanels(panelIdsToRestore, false);
        }

        public void ShowPanels(List<Guid> panelIds, bool saveCurrent)
        {
            List<Guid> foundPanels = new List<Guid>();

            if (saveCurrent)
            {
                List<PanelView> panelViews = GetVisiblePanels();
                _savedPanels.Push(panelViews.Select(i => i.Id).ToList());
            }

            // Panels already on the screen are shown when listed and hidden otherwise.
            foreach (var panel in CurrentScreen.Panels)
            {
                if (panelIds.Contains(panel.Id))
                {
                    panel.Visible = true;
                    foundPanels.Add(panel.Id);
                    continue;
                }

                panel.Visible = false;
            }

            // This query is lazy and reads foundPanels, which is not changed below. The loop adds
            // panels to the screen, so a duplicate ID in panelIds is found there on its second
            // pass and loaded only once.
            var missingPanels = panelIds.Where(p => !foundPanels.Contains(p));
            foreach (var panelId in missingPanels)
            {
                var loadedPanelView = GetLoadedPanel(panelId);

                if (loadedPanelView == null)
                {
                    loadedPanelView = _screenViewService.GetPanelView(panelId);

                    if (loadedPanelView == null)
                    {
                        // Visibility changes made above stay in place when this throws.
                        throw new Exception();
                    }

                    loadedPanelView.Visible = true;
                    AddPanel(loadedPanelView, false);
                }
            }

            NotifyScreenChanged(CurrentScreen);
        }

        public async Task ShowScreenAsync(Guid screenId)
        {
            var screen = _settingsService.GetScreen(screenId);

            if (screen == null)
            {
                await _messageDialogService.PromptErrorAsync(Dorroza.Shell.Resources.UIState.ScreenNotFound);
                return;
            }

            // LoadScreen uses the screen view service rather than settings, so it can still throw
            // when only the settings entry exists.
            LoadScreen(screenId);
        }

        #endregion
    }
}
