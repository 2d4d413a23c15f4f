/*
 * Exposes start and stop calls and an event raised after each handled error.
 */
namespace Dorroza.User.Monitoring;

public interface IOrderFailureMonitor
{
    event Action? ErrorProcessed;

    void Initialize();

    void Terminate();
}
