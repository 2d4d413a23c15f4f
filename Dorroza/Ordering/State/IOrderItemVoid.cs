using System;

namespace Dorroza.Ordering.State;

/// <summary>
/// Why, when and by whom an ordered item was voided. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IOrderItemVoid
{
}
