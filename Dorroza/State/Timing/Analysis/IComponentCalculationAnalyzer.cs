namespace Dorroza.State.Timing.Analysis;

using Dorroza.State.Timing.Calculations;

/// <summary>
/// Analyzes the component calculations of one item.
/// </summary>
interface IComponentCalculationAnalyzer : ICalculationAnalyzer<ComponentAnalyzerResult, IComponentCalculation>
{
}
