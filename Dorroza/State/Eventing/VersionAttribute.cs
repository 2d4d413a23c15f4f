namespace Dorroza.State.Eventing;

/// <summary>
/// The version of an event. Declared from its callers: nothing of this program calls it.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class VersionAttribute : Attribute
{
    public VersionAttribute(int version)
    {
    }
}
