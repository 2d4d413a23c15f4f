namespace Dorroza.Threading;

/// <summary>
/// Values shared by the work that looping backgrounders run.
/// </summary>
public static class Backgrounders
{
    /// <summary>
    /// Returned by looping work that has nothing scheduled: the backgrounder waits until it is woken.
    /// </summary>
    public const int NoInterval = Timeout.Infinite;
}
