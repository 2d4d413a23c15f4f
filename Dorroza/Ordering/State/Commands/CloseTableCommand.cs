/*
 * Command to close a table; it declares no members of its own and adds only its validator.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

[Validator(typeof(CloseTableCommandValidator))]
public class CloseTableCommand : TableCommand
{
}
