namespace Dorroza.Shell.Calculators;

/// <summary>
/// Creates the waiting make items calculator of a station.
/// </summary>
internal interface IWaitingMakeItemsCalculatorFactory
{
    WaitingMakeItemsCalculator Create(int station);
}
