using Dorroza.State;

namespace Dorroza.Shell.Calculators;

/// <summary>
/// Calculates whether or not an order can be started
/// </summary>
internal interface IOrderStartableCalculator
{
    /// <summary>
    /// Gets whether or not the order has begun to be ready to make.
    /// </summary>
    /// <param name="orderId">The order's Id</param>
    /// <returns>True if ready to make, otherwise false.</returns>
    bool IsStartable(Guid orderId);

    /// <summary>
    /// Gets whether or not the order has begun to be ready to make.
    /// </summary>
    /// <param name="order">The order</param>
    /// <returns>True if ready to make, otherwise false.</returns>
    bool IsStartable(IOrder order);
}
