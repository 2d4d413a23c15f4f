namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// Which items of an order a discount makes free. Declared from its callers.
/// </summary>
public enum FreeItemType
{
}
