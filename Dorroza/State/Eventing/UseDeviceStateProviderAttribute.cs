namespace Dorroza.State.Eventing;

/// <summary>
/// Marks an event whose state comes from the device state provider. Declared from its callers: nothing of this program calls it.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class UseDeviceStateProviderAttribute : Attribute
{
}
