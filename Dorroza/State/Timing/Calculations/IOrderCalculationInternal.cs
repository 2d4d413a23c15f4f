/*
 * An internal order calculation that adds a settable rank and recalculate flag, timing points, the
 * items calculation and a generic OrderTiming conversion.
 */
namespace Dorroza.State.Timing.Calculations;

interface IOrderCalculationInternal : IOrderCalculation
{
    int Rank { get; set; }
    bool Recalculate { get; set; }
    DateTimeOffset Finish { get; }
    DateTimeOffset Release { get; }
    DateTimeOffset Start { get; }
    IItemsCalculation ItemsCalculation { get; }
    T ToTiming<T>(int? threshold) where T : OrderTiming, new();
}
