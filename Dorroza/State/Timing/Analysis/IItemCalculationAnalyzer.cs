namespace Dorroza.State.Timing.Analysis;

using Dorroza.State.Timing.Calculations;

/// <summary>
/// Analyzes the item calculations of one order.
/// </summary>
interface IItemCalculationAnalyzer : ICalculationAnalyzer<ItemAnalyzerResult, IItemCalculation>
{
}
