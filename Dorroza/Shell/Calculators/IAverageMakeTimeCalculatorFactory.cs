namespace Dorroza.Shell.Calculators;

/// <summary>
/// A factory which gives out instances of <see cref="AverageMakeTimeCalculator"/>.
/// </summary>
internal interface IAverageMakeTimeCalculatorFactory
{
    /// <summary>
    /// Creates an instance of <see cref="AverageMakeTimeCalculator"/> for a given station.
    /// </summary>
    /// <param name="station">The station for which to create the instance.</param>
    /// <returns>An instance of <see cref="AverageMakeTimeCalculator"/> for the given station.</returns>
    AverageMakeTimeCalculator Create(int station);
}
