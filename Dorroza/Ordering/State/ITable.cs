using System;

namespace Dorroza.Ordering.State;

/// <summary>
/// A table and its status. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface ITable
{
    Guid Id { get; }

    TableStatus Status { get; }
}
