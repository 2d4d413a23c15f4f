/*
 * Requests printing of one order and carries only the inherited OrderId and CalculatedChanges.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

[Validator(typeof(PrintOrderCommandValidator))]
public class PrintOrderCommand : OrderCommand
{
}
