namespace Dorroza.Settings;

/// <summary>
/// How a surcharge is reckoned. Declared from its callers: nothing of this program calls it.
/// </summary>
public enum SurchargeMethod
{
    AmountPerItem,
    Percentage,
    PercentagePerItem
}
