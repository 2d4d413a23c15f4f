/// <summary>
/// Converts between <see cref="DayOfWeek"/> and <see cref="Days"/>, and steps a single day.
/// </summary>
public static class DaysExtensions
{
    public static Days ToDays(this DayOfWeek dayOfWeek) => (Days)(1 << (int)dayOfWeek);

    /// <summary>
    /// The day after a single day; Saturday gives Sunday.
    /// </summary>
    public static Days GetNextDay(this Days day) => day == Days.Saturday ? Days.Sunday : (Days)((int)day << 1);

    /// <summary>
    /// The day before a single day; Sunday gives Saturday.
    /// </summary>
    public static Days GetPreviousDay(this Days day) => day == Days.Sunday ? Days.Saturday : (Days)((int)day >> 1);
}
