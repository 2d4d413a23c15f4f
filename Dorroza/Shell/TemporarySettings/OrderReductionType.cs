namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// How a discount reduces an order. Declared from its callers.
/// </summary>
public enum OrderReductionType
{
}
