/// <summary>
/// Days of the week as flags; each is one bit, at the position of its <see cref="DayOfWeek"/>.
/// </summary>
[Flags]
public enum Days
{
    None = 0,
    Sunday = 1,
    Monday = 2,
    Tuesday = 4,
    Wednesday = 8,
    Thursday = 16,
    Friday = 32,
    Saturday = 64
}
