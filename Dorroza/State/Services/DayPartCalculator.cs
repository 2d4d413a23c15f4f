/*
 * Works out which configured day part is in effect at a moment, which part follows it, and the
 * start and end instants of a part's span. Each public call reloads the parts from the settings
 * service. Each part has a start time of day and a set of weekday flags, and the searches walk one
 * weekday at a time from the given day.
 */
using System.Linq;
using Dorroza.Settings;
using Dorroza.Settings.Site;

namespace Dorroza.State.Services;
using DayPart = Dorroza.Settings.Site.DayPart;

class DayPartCalculator : IDayPartCalculator
{
    private readonly ISettingsService _settings;

    public DayPartCalculator(ISettingsService settings)
    {
        _settings = settings;
    }
    
    /// <summary>
    /// When there is only one part, it is returned whatever the time. Otherwise the search starts
    /// from the weekday and time of day of time.
    /// </summary>
    public DayPart CalculateCurrent(DateTimeOffset time, int? current)
    {
        var parts = GetParts(current);

        if (parts.Count == 1)
            return parts[0];
        
        return CalculateCurrent(time.DayOfWeek.ToDays(), TimeOnly.FromTimeSpan(time.TimeOfDay), parts, true);
    }

    /// <summary>
    /// Example: with Lunch at 11:00 and Dinner at 17:00 every day, Lunch at Monday 12:00 gives
    /// Monday 11:00 to Monday 17:00.
    /// </summary>
    public (DateTimeOffset Start, DateTimeOffset End) CalculateDuration(DayPart dayPart, DateTimeOffset time)
    {
        var start = CalculateStart(dayPart, time);
        var end = CalculateEnd(CalculateNext(dayPart, time.DayOfWeek.ToDays()), time);
        
        return (start, end);
    }

    public DayPart CalculateNext(DayPart part, Days day)
    {
        var parts = GetParts(null);

        if (parts.Count == 1)
            return parts[0];
        
        return CalculateNext(day, part, parts, true);
    }

    /// <summary>
    /// Takes the latest-starting part on the given day. On the first day it only considers parts
    /// that have already begun; if there are none, it retries the previous day with no time limit.
    /// Example: with Breakfast at 06:00 on weekdays and Lunch at 11:00 daily, Monday 05:00 yields
    /// Sunday's Lunch.
    /// </summary>
    private static DayPart CalculateCurrent(Days day, TimeOnly time, List<DayPart> parts, bool isCurrentDay)
    {
        var current = parts
            .Where(i => i.Days.HasFlag(day));

        if (isCurrentDay)
            current = current.Where(i => i.Start <= time);

        var part = current
            .OrderByDescending(i => i.Start)
            .FirstOrDefault();

        if (part is not null)
            return part;
        
        return CalculateCurrent(day.GetPreviousDay(), time, parts, false);
    }

    /// <summary>
    /// Begins at the part's start on the date of time and steps forward one day until the weekday
    /// is flagged and the instant is not before time.
    /// </summary>
    private static DateTimeOffset CalculateEnd(DayPart part, DateTimeOffset time)
    {
        var dateTime = new DateTimeOffset(DateOnly.FromDateTime(time.Date), part.Start, time.Offset);

        while (!part.Days.HasFlag(dateTime.DayOfWeek.ToDays()) || time > dateTime)
            dateTime = dateTime.AddDays(1);
        
        return dateTime;
    }

    /// <summary>
    /// Does the same walk backward, stopping on a flagged day that is not after time.
    /// </summary>
    private static DateTimeOffset CalculateStart(DayPart part, DateTimeOffset time)
    {
        var dateTime = new DateTimeOffset(DateOnly.FromDateTime(time.Date), part.Start, time.Offset);

        while (!part.Days.HasFlag(dateTime.DayOfWeek.ToDays()) || time < dateTime)
            dateTime = dateTime.AddDays(-1);

        return dateTime;
    }

    /// <summary>
    /// On the first day it returns the part after the current one in start order, or the earliest
    /// part if the current one is absent. On later days it returns the earliest part other than the
    /// current one.
    /// </summary>
    private static DayPart CalculateNext(Days day, DayPart currentPart, List<DayPart> parts, bool isCurrentDay)
    {
        var allParts = parts
            .Where(i => i.Days.HasFlag(day))
            .OrderBy(i => i.Start);

        DayPart? next;
        
        if (isCurrentDay)
        {
            var partsList = allParts.ToList();
            var currentIndex = partsList.IndexOf(currentPart);
            if (currentIndex == -1)
            {
                next = allParts.FirstOrDefault();
            }
            else if (currentIndex < partsList.Count - 1)
            {
                next = partsList[currentIndex + 1];
            }
            else
            {
                next = null;
            }
        }
        else
        {
            next = allParts.Where(i => i != currentPart).FirstOrDefault();
        }
            

        if (next is not null)
            return next;
        
        return CalculateNext(day.GetNextDay(), currentPart, parts, false);
    }

    /// <summary>
    /// A current number missing from the settings list is fetched separately and appended. An empty
    /// result throws.
    /// </summary>
    private List<DayPart> GetParts(int? current)
    {
        var parts = _settings.GetDayParts().ToList();
        
        if (current is not null && !parts.Any(i => i.Number == current))
        {
            var currentPart = _settings.GetDayPart(current.Value, true);
            
            if (currentPart is not null)
                parts.Add(currentPart);
        }

        if (parts.Count == 0)
            throw new InvalidOperationException("No enabled day parts found.");
        
        return parts;
    }
}
