namespace Dorroza.Ordering.State.Commands;

/// <summary>
/// Validates a <see cref="AddPaymentToOrderCommand"/>. Declared from its callers: nothing of this program calls it.
/// </summary>
internal class AddPaymentToOrderCommandValidator
{
}
