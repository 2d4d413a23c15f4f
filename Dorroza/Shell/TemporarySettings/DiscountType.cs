namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// The kind of a discount. Declared from its callers: the members they use.
/// </summary>
public enum DiscountType
{
    OrderReduction
}
