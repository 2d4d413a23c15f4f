/*
 * Carries surcharges to add to one order. The list has no default, so it starts null.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

[Validator(typeof(AddSurchargesToOrderCommandValidator))]
public class AddSurchargesToOrderCommand : OrderCommand
{
    public List<CommandOrderSurcharge> Surcharges { get; set; }
}
