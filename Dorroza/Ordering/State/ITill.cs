using System;

namespace Dorroza.Ordering.State;

/// <summary>
/// A cash till. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface ITill
{
    Guid? BankId { get; }

    Guid? CurrentCashDrawerId { get; }

    bool IsPublic { get; }
}
