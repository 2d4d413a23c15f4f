namespace Dorroza.State.Timing.Analysis.Overflow;

using Dorroza.State.Timing.Calculations;

/// <summary>
/// Aligns the items of an order that overflow their stations.
/// </summary>
interface IItemOverflowAligner : IOverflowAligner<ItemAnalyzerResult, IItemCalculation>
{
}
