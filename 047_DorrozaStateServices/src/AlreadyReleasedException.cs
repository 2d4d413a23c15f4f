namespace Dorroza.State.Services;

/// <summary>
/// Thrown for an item that was already released; ItemId identifies that item.
/// </summary>
public class AlreadyReleasedException : StateException
{
    public Guid ItemId { get;  }
}
