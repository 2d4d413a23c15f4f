using System;

namespace Dorroza.Ordering.State;

/// <summary>
/// An employee and the banks they opened. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IEmployee
{
    Guid Id { get; }

    IBank? GetBank(Guid bankId);

    IBank? GetFirstBank();
}
