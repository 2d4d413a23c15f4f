/*
 * Turns capacity schedules (a daily time window plus a day-of-week mask) into dated overrides
 * around the current local time, and finds the next future start. CalculateCurrent orders the
 * schedules and keeps those that are running now or start within AheadMinutes. It resolves each
 * capacity through the settings service and skips a schedule with a warning when no value comes
 * back. It then lets MarkActive flag at most one running override. IsEligible handles windows
 * inside one day and windows that cross midnight, while CalculateNext scans today and then the
 * next seven days.
 */
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Monitoring.CapacitySchedules;

internal class CapacityOverrideCalculator : ICapacityOverrideCalculator
{
    /// <summary>
    /// How far ahead, in minutes, a window that has not yet begun is still reported; at 07:10 a
    /// window starting at 08:00 is 50 minutes away and is included.
    /// </summary>
    private const int AheadMinutes = 60;

    private readonly ILogger _logger;
    private readonly ISettingsService _settingsService;
    private readonly ITimeProvider _timeProvider;

    public CapacityOverrideCalculator(ISettingsService settingsService, ITimeProvider timeProvider, ILogger<CapacityOverrideCalculator> logger)
    {
        _logger = logger;
        _settingsService = settingsService;
        _timeProvider = timeProvider;
    }

    public List<CalculatedCapacityOverride> CalculateCurrent(IEnumerable<CapacitySchedule> schedules)
    {
        List<CalculatedCapacityOverride> calculated = [];

        var now = _timeProvider.GetLocalNow();
        // Seconds are dropped, so 09:59:45 compares as 09:59 against schedule times.
        var time = new TimeOnly(now.Hour, now.Minute);
        var day = now.DayOfWeek.ToDays();
        // Ordering by start and then end fixes the order of the returned list.
        foreach (var schedule in schedules.OrderBy(i => i.Start).ThenBy(i => i.End))
        {
            if (IsEligible(schedule, now, time, day, out var start, out var end))
            {
                var capacity = _settingsService.GetCapacityValue(schedule.Capacity);
                if (!capacity.HasValue)
                {
                    _logger.LogWarning("Capacity schedule {Schedule} for station {Station} not applied due to invalid capacity.", schedule.Number, schedule.Station);
                    continue;
                }
                var item = new CalculatedCapacityOverride
                {
                    CapacitySchedule = schedule.Number,
                    Capacity = capacity.Value,
                    Start = start!.Value,
                    End = end!.Value
                };
                calculated.Add(item);
            }
        }

        if (calculated.Count > 0)
        {
            MarkActive(calculated, now);
        }

        return calculated;
    }

    // static to prevent access to internal state
    private static bool IsEligible(CapacitySchedule schedule, DateTimeOffset now, TimeOnly time, Days day, out DateTimeOffset? start, out DateTimeOffset? end)
    {
        // Both outputs stay null unless a branch matches, and the result is simply whether start
        // was set.
        start = null;
        end = null;
        // When Start equals End the schedule falls into the two-day branch and is treated as a
        // full 24-hour window starting today.
        if (schedule.Start < schedule.End) // we are checking against or intending to exist on one calendar day.
        {
            if (time >= schedule.Start)
            {
                if (time < schedule.End) // the override is ongoing.
                {
                    if (schedule.Days.HasFlag(day))
                    {
                        start = CreateDateTime(now, schedule.Start);
                        end = CreateDateTime(now, schedule.End);
                    }
                }
                else // the override is in the future and is about to become active.
                {
                    // Today's window is over, so only tomorrow's occurrence can qualify; with
                    // 00:30-02:00 at 23:45, tomorrow's 00:30 is 45 minutes away and is included if
                    // tomorrow's day is flagged.
                    var tomorrowStart = CreateDateTime(now.AddDays(1), schedule.Start);
                    if (schedule.Days.HasFlag(tomorrowStart.DayOfWeek.ToDays()))
                    {
                        var minutes = (tomorrowStart - now).TotalMinutes;
                        if (minutes <= AheadMinutes)
                        {
                            start = tomorrowStart;
                            end = CreateDateTime(tomorrowStart, schedule.End);
                        }
                    }
                }
            }
            else if ((schedule.Start - time).TotalMinutes <= AheadMinutes && schedule.Days.HasFlag(day)) // the override is within the ahead period.
            {
                start = CreateDateTime(now, schedule.Start);
                end = CreateDateTime(now, schedule.End);
            }
        }
        else // we must be checking against or intending to exist on two calendar days.
        {
            // Covers the part of the window from Start to midnight, plus up to AheadMinutes before
            // Start while yesterday's window is not still running.
            var ongoingFromYesterday = time < schedule.End && schedule.Days.HasFlag(now.AddDays(-1).DayOfWeek.ToDays());
            // For 22:00-06:00 at 21:30 this gives today 22:00 to tomorrow 06:00; for 06:00-05:30
            // at 05:10 with yesterday flagged, yesterday's run is still going, so the else branch
            // is taken.
            if (time >= schedule.Start || ((schedule.Start - time).TotalMinutes <= AheadMinutes && !ongoingFromYesterday)) // either the override is pending but not ongoing or the override is ongoing.
            {
                if (schedule.Days.HasFlag(day))
                {
                    start = CreateDateTime(now, schedule.Start);
                    end = CreateDateTime(now.AddDays(1), schedule.End);
                }
            }
            else // the override is ongoing and completes today.
            {
                var yesterdayStart = CreateDateTime(now.AddDays(-1), schedule.Start);
                // This is also reached between End and the ahead period, e.g. 22:00-06:00 at
                // 12:00, where nothing matches.
                if (time < schedule.End && schedule.Days.HasFlag(yesterdayStart.DayOfWeek.ToDays()))
                {
                    start = yesterdayStart;
                    end = CreateDateTime(now, schedule.End);
                }
            }
        }
        return start.HasValue;
    }

    public DateTimeOffset? CalculateNext(IEnumerable<CapacitySchedule> schedules)
    {
        // An empty input yields null without reading the clock.
        if (!schedules.Any())
        {
            return null;
        }
        var now = _timeProvider.GetLocalNow();
        TimeOnly time = new(now.Hour, now.Minute);
        var day = now.DayOfWeek.ToDays();
        // Only starts strictly after the current minute count today; a window already running is
        // not returned.
        var schedule = schedules.Where(i => i.Days.HasFlag(day) && i.Start > time).OrderBy(i => i.Start).FirstOrDefault();
        if (schedule != null)
        {
            return CreateDateTime(now, schedule.Start);
        }

        // The loop covers the following seven days, including the same weekday next week, and
        // returns null only when no schedule has any day flagged.
        for (var i = 1; i <= 7; i++)
        {
            day = day.GetNextDay();
            schedule = schedules.Where(i => i.Days.HasFlag(day)).OrderBy(i => i.Start).FirstOrDefault();
            if (schedule != null)
            {
                return CreateDateTime(now.AddDays(i), schedule.Start);
            }
        }

        return null;
    }

    private static DateTimeOffset CreateDateTime(DateTimeOffset date, TimeOnly time)
    {
        // Keeps the calendar day and offset of date, takes hour and minute from time, and sets
        // seconds to zero.
        return new DateTimeOffset(date.Year, date.Month, date.Day, time.Hour, time.Minute, 0, date.Offset);
    }

    /// <summary>
    /// Among overrides that contain now, picks the one that started most recently, with ties going
    /// to the earlier End and then to the lower schedule number. With A 08:00-12:00 and B
    /// 09:00-10:00 at 09:30, B is chosen. Overrides that have not started are never marked.
    /// </summary>
    private static void MarkActive(List<CalculatedCapacityOverride> schedules, DateTimeOffset now)
    {
        CalculatedCapacityOverride? item = null;
        TimeSpan? ago = null;
        foreach (var schedule in schedules.Where(i => now >= i.Start && now < i.End).OrderBy(i => i.Start).ThenBy(i => i.End).ThenBy(i => i.CapacitySchedule))
        {
            if (item == null)
            {
                item = schedule;
                ago = now - schedule.Start;
            }
            else
            {
                var x = now - schedule.Start;
                if (x < ago || (x == ago && schedule.End < item.End))
                {
                    item = schedule;
                    ago = x;
                }
            }
        }
        if (item != null)
        {
            item.Active = true;
        }
    }
}
