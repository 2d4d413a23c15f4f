namespace Dorroza.Ordering.State.Commands;

/// <summary>
/// Sets the quantities available of items. Declared from its handler: nothing of this program calls it.
/// </summary>
public class UpdateItemAvailabilityCommand : IOrderingCommand
{
    public List<ItemAvailabilityCommandDetail> Details { get; set; }
}
