namespace Dorroza.State.Eventing;

/// <summary>
/// Names the processor of an event. Declared from its callers: nothing of this program calls it.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class EventAttribute : Attribute
{
    public EventAttribute(Type processorType)
    {
    }
}
