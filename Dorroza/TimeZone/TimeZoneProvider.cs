/*
 * Serves time zones from the TZDB data, handing each NodaTime zone with the current clock instant
 * to the translator, so every offset reflects daylight saving at call time.
 */
using NodaTime;

namespace Dorroza.TimeZone;

internal class TimeZoneProvider : ITimeZoneProvider
{
    private readonly IDateTimeZoneProvider _nodaProvider;
    private readonly ITimeZoneTranslator _translator;

    public TimeZoneProvider(ITimeZoneTranslator translator)
    {
        _nodaProvider = DateTimeZoneProviders.Tzdb;
        _translator = translator;
    }

    public TimeZone GetCurrent()
    {
        var nodaZone = _nodaProvider.GetSystemDefault();
        return _translator.FromNoda(nodaZone, SystemClock.Instance.GetCurrentInstant());
    }

    public TimeZone Get(string id)
    {
        var nodaZone = _nodaProvider[id];
        return _translator.FromNoda(nodaZone, SystemClock.Instance.GetCurrentInstant());
    }

    public IReadOnlyList<TimeZone> GetAll()
    {
        // One instant serves every zone, so all listed offsets belong to the same moment.
        var now = SystemClock.Instance.GetCurrentInstant();

        return _nodaProvider.Ids
            .Select(i => _nodaProvider[i])
            .Select(i => _translator.FromNoda(i, now))
            .OrderBy(i => i.Offset)
            .ThenBy(i => i.Id)
            .ToList();
    }
}
