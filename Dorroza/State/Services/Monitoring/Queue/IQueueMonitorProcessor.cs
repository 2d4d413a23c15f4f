/*
 * Contract for one asynchronous queue-monitoring pass that returns an integer result.
 */
#nullable enable
namespace Dorroza.State.Services.Monitoring.Queue;

internal interface IQueueMonitorProcessor
{
    Task<int> ProcessAsync();
}
