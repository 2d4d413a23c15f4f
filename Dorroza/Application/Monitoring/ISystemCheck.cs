namespace Dorroza.Application.Monitoring;

/// <summary>
/// One check of the health of the process, run periodically by the system monitor.
/// </summary>
internal interface ISystemCheck
{
    /// <summary>
    /// Checks the process over the period since the last check and logs what is wrong.
    /// </summary>
    void Check(TimeSpan period);
}
