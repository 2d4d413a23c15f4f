/*
 * Keeps one UserDayPart current with the active day part: its number, its setting's name, and the
 * start and end computed for the local time now. It refreshes when the state switches to another
 * day part by id, and when settings change for the day part number being shown. Each refresh
 * raises DayPartChanged. The constructor subscribes and does a first refresh.
 */
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.State;
using Dorroza.State.Services;
using Dorroza.User.State;
using DayPart = Dorroza.Settings.Site.DayPart;

namespace Dorroza.User.State;

internal class UserState : IUserState
{
    /// <summary>
    /// DayPart returns this same instance, which is changed in place, so any caller holding it sees
    /// later refreshes.
    /// </summary>
    private readonly UserDayPart _dayPart = new();
    private readonly IDayPartCalculator _dayPartCalculator;
    private readonly ITimeProvider _timeProvider;
    private readonly ISettingsService _settingsService;
    private readonly IState _state;

    public UserState(IState state, ISettingsService settingsService, IDayPartCalculator dayPartCalculator, ITimeProvider timeProvider)
    {
        _dayPartCalculator = dayPartCalculator;
        _timeProvider = timeProvider;
        _settingsService = settingsService;
        _state = state;

        Initialize();
    }

    public UserDayPart DayPart => _dayPart;

    public event Action? DayPartChanged;

    private void Initialize()
    {
        _settingsService.DayPartChanged += SettingsService_DayPartChanged;
        _state.DayPartChanged += State_DayPartChanged;

        // With no current day part, the object keeps its defaults: Number 0, Name null and default
        // times.
        if (_state.DayPart is int dayPart)
            OnDayPartChanged(dayPart);
    }

    private void OnDayPartChanged(int dayPart)
    {
        DayPart? setting = _settingsService.GetDayPart(dayPart, true);

        _dayPart.Number = dayPart;

        // With no setting for the number, the Name is cleared and both times become
        // DateTimeOffset.MinValue.
        if(setting is null)
        {
            _dayPart.Name = null;
            _dayPart.Start = DateTimeOffset.MinValue;
            _dayPart.End = DateTimeOffset.MinValue;
        }
        else
        {
            (DateTimeOffset start, DateTimeOffset end) = _dayPartCalculator.CalculateDuration(setting, _timeProvider.GetLocalNow());

            _dayPart.Name = setting.Name;
            _dayPart.Start = start;
            _dayPart.End = end;
        }

        DayPartChanged?.Invoke();
    }

    private void SettingsService_DayPartChanged(int dayPart)
    {
        // Settings changes for other day parts are ignored.
        if (_dayPart.Number == dayPart)
            OnDayPartChanged(dayPart);
    }

    private void State_DayPartChanged(Guid dayPartId)
    {
        IDayPart dayPart = _state.GetDayPart(dayPartId);

        OnDayPartChanged(dayPart.Number);
    }
}
