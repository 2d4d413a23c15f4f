namespace Dorroza.State.Timing.Analysis.Overflow;

using Dorroza.State.Timing.Calculations;

/// <summary>
/// Finds the stations that the components of an item overflow.
/// </summary>
interface IComponentOverflowIdentifier : IOverflowIdentifier<IComponentCalculation>
{
}
