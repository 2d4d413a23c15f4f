namespace Dorroza.Ordering.State.Calculation;

/// <summary>
/// One calculated property of an order. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IOrderCalculatedProperty
{
    Guid GetGuidValue();
}
