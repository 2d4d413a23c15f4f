/*
 * Maps priority ranks to inline badge CSS. At construction, and again whenever the settings
 * service raises PriorityChanged, LoadColors rebuilds a rank-to-style dictionary. GetStyle reads
 * that dictionary under the same lock and falls back to white on dark gray for null or unmapped
 * ranks. Dispose removes the event subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MudBlazor;
using Dorroza.Settings;

namespace Dorroza.Shell.Utilities;

internal class PriorityFormatter : IPriorityFormatter, IDisposable
{
    private readonly ISettingsService _settingsService;

    /// <summary>
    /// The theme is only read for its default light palette colors.
    /// </summary>
    private readonly MudTheme _theme = new();
    private readonly Lock _lock = new();
    private readonly Dictionary<int, string> _priorityStyles = new();

    public PriorityFormatter(ISettingsService settingsService)
    {
        _settingsService = settingsService;
        _settingsService.PriorityChanged += OnPriorityChanged;

        LoadColors();
    }

    public void Dispose()
    {
        _settingsService.PriorityChanged -= OnPriorityChanged;
    }

    public string GetStyle(int? rank)
    {
        string style = $"color:{_theme.PaletteLight.White}; " +
                       $"background:{_theme.PaletteLight.GrayDarker};";

        if (!rank.HasValue)
            return style;

        // Read under _lock since LoadColors may be rebuilding the dictionary on another
        // thread.
        using (_lock.EnterScope())
        {
            if (_priorityStyles.TryGetValue(rank.Value, out var val))
                return val;
        }

        return style;
    }

    /// <summary>
    /// The event argument is ignored; every change reloads all priorities.
    /// </summary>
    private void OnPriorityChanged(int number)
    {
        LoadColors();
    }

    private void LoadColors()
    {
        int index = 0;
        var priorities = _settingsService.GetPriorities();

        // Five styles, handed out in order to the ranks sorted ascending.
        List<string> colors =
        [
            $"color:{_theme.PaletteLight.White}; background:#EC407A;",
            $"color:{_theme.PaletteLight.White}; background:#9C27B0;",
            $"color:{_theme.PaletteLight.White}; background:#3F51B5;",
            $"color:{_theme.PaletteLight.White}; background:#2196F3;",
            $"color:{_theme.PaletteLight.White}; background:#03A9F4;"
        ];

        // The lock covers both the clear and the refill, so GetStyle never sees a half-built
        // dictionary.
        using var _scope = _lock.EnterScope();

        _priorityStyles.Clear();

        foreach (var priority in priorities.OrderBy(p => p.Rank))
        {
            // A duplicate rank keeps its first style but still uses up a color. Any rank after the
            // fifth color stays unmapped. For example, ranks 3, 1, 7 get the first, second and
            // third styles in the order 1, 3, 7.
            _priorityStyles.TryAdd(priority.Rank, colors[index++]);

            if (index >= colors.Count)
                break;
        }
    }
}
