namespace Dorroza.Ordering;

/// <summary>
/// The ordering service refused a change. Declared from its callers.
/// </summary>
public class OrderingException : Exception
{
    public OrderingException(string message) : base(message) { }
}
