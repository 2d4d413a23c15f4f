using Dorroza.State;

namespace Dorroza.Shell.Calculators;

/// <summary>
/// A long-lived service which calculates break predictions from a shared snapshot of orders.
/// </summary>
internal interface IPredictionSummaryCalculator : IDisposable
{
    /// <summary>
    /// Raised when a calculation must be recomputed.
    /// </summary>
    event Action Changed;

    /// <summary>
    /// Executes the prediction algorithm.
    /// </summary>
    PredictionSummaryResult Calculate();

    /// <summary>
    /// Determines whether or not an order should be considered during the calculation.
    /// </summary>
    /// <param name="order">The order.</param>
    /// <returns>True if should be summed otherwise false.</returns>
    bool ShouldConsiderOrder(IOrder order);
}
