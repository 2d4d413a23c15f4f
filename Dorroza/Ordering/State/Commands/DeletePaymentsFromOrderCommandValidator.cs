namespace Dorroza.Ordering.State.Commands;

/// <summary>
/// Validates a <see cref="DeletePaymentsFromOrderCommand"/>. Declared from its callers: nothing of this program calls it.
/// </summary>
internal class DeletePaymentsFromOrderCommandValidator
{
}
