using System;

namespace Dorroza.Ordering.State;

/// <summary>
/// A cash bank that an employee opens. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IBank
{
    Guid Id { get; }

    Guid OwnerEmployeeId { get; }

    Guid OwningDeviceId { get; }

    Guid? TillId { get; }
}
