namespace Dorroza.State.Timing.Analysis.Overflow;

using Dorroza.State.Timing.Calculations;

/// <summary>
/// Aligns the components of an item that overflow their stations.
/// </summary>
interface IComponentOverflowAligner : IOverflowAligner<ComponentAnalyzerResult, IComponentCalculation>
{
}
