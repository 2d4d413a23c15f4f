/*
 * Copies a state day part's id, number, start, end and sync times into a historical day part. Its
 * name is left unset for Resolve, which fills it from the day-part settings by number.
 */
using Dorroza.Settings;
using HistoricalDayPart = Dorroza.Historical.Site.DayPart;
using StateDayPart = Dorroza.State.IDayPart;

namespace Dorroza.Historical.Translation;

internal class DayPartTranslator : IDayPartTranslator
{
    private readonly ISettingsService _settingsService;

    public DayPartTranslator(ISettingsService settingsService)
    {
        _settingsService = settingsService;
    }

    public void Resolve(HistoricalDayPart dayPart)
    {
        // Includes inactive day parts so one deactivated since it was recorded still gets its
        // name.
        var settings = _settingsService.GetDayPart(dayPart.Number, includeInactive: true);
        dayPart.Name = settings.Name;
    }

    public HistoricalDayPart Translate(StateDayPart state)
    {
        return new HistoricalDayPart
        {
            EndedTime = state.Ended,
            Id = state.Id,
            Number = state.Number,
            StartedTime = state.Started,
            SyncTime = state.SyncTime
        };
    }
}
