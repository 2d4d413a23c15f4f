/*
 * Computes the current day part, a part's start and end around a time, and the part following it
 * for a given day.
 */
using Dorroza.Settings.Site;
using System;

namespace Dorroza.State.Services;
using DayPart = Dorroza.Settings.Site.DayPart;

public interface IDayPartCalculator
{
    DayPart CalculateCurrent(DateTimeOffset time, int? current);

    (DateTimeOffset Start, DateTimeOffset End) CalculateDuration(DayPart part, DateTimeOffset time);

    DayPart CalculateNext(DayPart part, Days day);
}
