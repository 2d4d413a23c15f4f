using Dorroza.State;

namespace Dorroza.Shell.Calculators;

/// <summary>
/// Default implementation of <see cref="IWaitingMakeItemsCalculatorFactory"/>
/// that creates a new instance on every call.
/// </summary>
internal class WaitingMakeItemsCalculatorFactory : IWaitingMakeItemsCalculatorFactory
{
    private readonly IState _state;
    private readonly IOrderStartableCalculator _orderStartableCalculator;

    /// <summary>
    /// Creates a new waiting make items calculator factory.
    /// </summary>
    /// <param name="state">The state containing the make queues.</param>
    /// <param name="orderStartableCalculator">The calculator used to determine if an order can be started.</param>
    public WaitingMakeItemsCalculatorFactory(IState state, IOrderStartableCalculator orderStartableCalculator)
    {
        _state = state;
        _orderStartableCalculator = orderStartableCalculator;
    }

    /// <inheritdoc />
    public WaitingMakeItemsCalculator Create(int station)
    {
        // Every created calculator shares the one startable calculator held by this factory, while
        // each gets its own station.
        return new WaitingMakeItemsCalculator(_state, _orderStartableCalculator, station);
    }
}
