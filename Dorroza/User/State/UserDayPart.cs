namespace Dorroza.User.State;


/// <summary>
/// Provides access to information about the current dayPart.
/// </summary>
public class UserDayPart
{
    /// <summary>
    /// Start and End are DateTimeOffset.MinValue when the day part has no setting.
    /// </summary>
    public DateTimeOffset End { get; internal set; }

    public string Name { get; internal set; }

    public int Number { get; internal set; }

    public DateTimeOffset Start { get; internal set; }
}
