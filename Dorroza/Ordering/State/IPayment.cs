using System;

namespace Dorroza.Ordering.State;

/// <summary>
/// A payment on an order. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IPayment
{
    decimal Amount { get; }

    Guid BankId { get; }

    Guid Id { get; }

    Guid TenderId { get; }
}
