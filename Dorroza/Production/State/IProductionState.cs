using Dorroza.State;

namespace Dorroza.Production.State;

/// <summary>
/// The production (kitchen) state the production queue panel shows: its orders are the kitchen
/// orders. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IProductionState
{
    IReadOnlyList<IOrder> Orders { get; }
}
