namespace Dorroza.Shell.Services;

/// <summary>
/// Waits for a time span.
/// </summary>
internal interface IDelayService
{
    Task Delay(TimeSpan delay);
}
