namespace Dorroza.State.Timing.Analysis.Overflow;

using Dorroza.State.Timing.Calculations;

/// <summary>
/// Finds the stations that the items of an order overflow.
/// </summary>
interface IItemOverflowIdentifier : IOverflowIdentifier<IItemCalculation>
{
}
