/*
 * Expo queue processor that evaluates items and orders and reacts to order changes, each returning
 * a flag.
 */
namespace Dorroza.State.Services.Monitoring.Queue;

internal interface IExpoQueueMonitorProcessor : IQueueMonitorProcessor
{
    bool EvaluateItem(IExpoItem item);

    bool EvaluateOrder(IExpoOrder order);

    bool OnOrderChanged(ExpoOrderChangeType type, IExpoOrder order);
}
