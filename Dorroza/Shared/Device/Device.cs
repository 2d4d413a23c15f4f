namespace Dorroza.Shared.Device;

/// <summary>
/// A device a menu belongs to. Declared from its callers.
/// </summary>
public class Device
{
}
