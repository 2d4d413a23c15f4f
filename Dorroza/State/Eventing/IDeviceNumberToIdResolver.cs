namespace Dorroza.State.Eventing;

/// <summary>
/// Gives a device's id for its number. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IDeviceNumberToIdResolver
{
    Guid Resolve(byte number);
}
