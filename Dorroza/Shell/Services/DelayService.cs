/*
 * Waits for the given time span by returning Task.Delay, behind IDelayService.
 */
namespace Dorroza.Shell.Services;

internal class DelayService: IDelayService
{
    public Task Delay(TimeSpan delay)
    {
        return Task.Delay(delay);
    }
}
