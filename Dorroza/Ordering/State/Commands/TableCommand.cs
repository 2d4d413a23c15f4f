namespace Dorroza.Ordering.State.Commands;

/// <summary>
/// A command on a table. Declared from its handler: nothing of this program calls it.
/// </summary>
public abstract class TableCommand : IOrderingCommand
{
    public Guid TableId { get; set; }
}
