using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

/// <summary>
/// Carries modifiers for one order, and each modifier may nest further modifiers through Details.
/// </summary>
[Validator(typeof(OrderModifiersCommandValidator))]
public class OrderModifiersCommand : OrderCommand
{
    public List<CommandOrderItemModifier> Details { get; set; }
}
