namespace Dorroza.User.State;

public interface IUserState
{
    /// <summary>
    /// Gets information about the current dayPart.
    /// </summary>
    UserDayPart DayPart { get; }

    /// <summary>
    /// Raised after DayPart has been updated, including when its setting is missing.
    /// </summary>
    event Action? DayPartChanged;
}
