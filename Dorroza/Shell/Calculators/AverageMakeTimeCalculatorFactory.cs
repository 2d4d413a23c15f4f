using Dorroza.State;

namespace Dorroza.Shell.Calculators;

/// <summary>
/// Default implementation of <see cref="IAverageMakeTimeCalculatorFactory"/>
/// that creates a new instance on every call.
/// </summary>
internal class AverageMakeTimeCalculatorFactory : IAverageMakeTimeCalculatorFactory
{
    private readonly IState _state;

    /// <summary>
    /// Creates a new average make time calculator factory.
    /// </summary>
    /// <param name="state">The state containing the make queues.</param>
    public AverageMakeTimeCalculatorFactory(IState state)
    {
        _state = state;
    }

    /// <inheritdoc />
    public AverageMakeTimeCalculator Create(int station)
    {
        // Each call builds a new calculator subscribed to the station's queue events; the caller
        // owns it and must dispose it.
        return new AverageMakeTimeCalculator(_state, station);
    }
}
