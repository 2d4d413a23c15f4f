using System;

namespace Dorroza.Ordering.State;

/// <summary>
/// A cash drawer and the till it holds. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface ICashDrawer
{
    Guid? CurrentTillId { get; }

    Guid Id { get; }
}
