/*
 * Requests a no-sale on one cash drawer and carries only the inherited drawer id.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

[Validator(typeof(NoSaleCommandValidator))]
public class NoSaleCommand : CashDrawerCommand
{
}
