using Dorroza.State;

namespace Dorroza.Shell.Calculators;

/// <summary>
/// Decides whether an order may be started yet, based on cancellation, its requested finish time
/// and its early threshold.
/// </summary>
internal class OrderStartableCalculator : IOrderStartableCalculator
{
    private readonly IState _state;

    public OrderStartableCalculator(IState state)
    {
        _state = state;
    }

    /// <inheritdoc />
    public bool IsStartable(Guid orderId)
    {
        // Get the full order from the service
        var order = _state.GetOrder(orderId);

        // The order couldn't be found, therefore not ready
        if (order == null)
        {
            return false;
        }

        // Return whether or not the order is ready to make
        return IsStartable(order);
    }

    /// <inheritdoc />
    public bool IsStartable(IOrder order)
    {
        // If the order is canceled, it cannot be started
        if (order.IsCanceled)
        {
            // Cancellation is checked first, so a canceled order is never startable, even without
            // a requested finish time.
            return false;
        }

        // If the order does not have a requested finish time, it can be started.
        if (order.RequestedFinishTime == null)
        {
            return true;
        }

        // Get the difference between the requested finish time and the
        // expected finish time (this may be negative)
        var diff = order.RequestedFinishTime - order.ExpectedFinishTime;

        // If the difference is smaller than the early threshold, it can be started.
        if (order.EarlyThreshold != null)
        {
            // A positive diff means the requested finish is later than expected. With a 10-minute
            // threshold, a diff of 15 minutes gives false and a diff of 5 minutes gives true.
            return diff < order.EarlyThreshold;
        }

        // Otherwise it can be started unless the requested finish is later than expected
        return diff.Value.TotalSeconds <= 0;
    }
}
