/*
 * Outcome of one scenario; the target and impacted orders are filled only on success and stay null
 * for Failed and Skip.
 */
namespace Dorroza.State.Timing.Priority.Scenarios;

internal class ScenarioResult
{
    public ScenarioResult(ScenarioResultCode code, ICalculatedOrder? targetOrder = null,
        ICalculatedOrder[]? impactedOrders = null)
    {
        Code = code;
        TargetOrder = targetOrder;
        ImpactedOrders = impactedOrders;
    }

    internal ScenarioResultCode Code { get; }
    internal ICalculatedOrder? TargetOrder { get; }
    internal ICalculatedOrder[]? ImpactedOrders { get; }
}
